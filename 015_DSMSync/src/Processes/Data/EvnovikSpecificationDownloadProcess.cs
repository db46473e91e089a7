/*
 * Downloads device specifications from the server in batches driven by per-location sequence
 * numbers and writes them locally through the specification process. CallWebService requests a
 * compressed batch. ProcessReceivedData unpacks it, resolves a location number for every distinct
 * device, and saves each specification in sequence order, one transaction per item. It then
 * refreshes the ref sequenceNumbers list from the stored "Specification" tracking rows for the
 * next request, and advances progress by one for each saved item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using EntityType = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.EntityType;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;

namespace DSMSync.Processes.Data
{
    public class EvnovikSpecificationDownloadProcess : NegotiableEvnovikDataDownloadProcess<ISpecificationService, CompressedMessage<IEnumerable<Specification>>>
    {
        public override ProcessTypes ProcessType => ProcessTypes.SpecificationDownload;

        protected override SyncProcess SyncProcessType => SyncProcess.Specification;
        protected override EntityType EntityType => EntityType.Specification;
        protected override bool VerifyCountOnStart => false;
        protected override bool ManageUpdatedDatabaseFlag => false;

        /// <summary>
        /// Forwards all settings to the base and always uses ServiceLifeStyle.Reuse for the service
        /// proxy.
        /// </summary>
        public EvnovikSpecificationDownloadProcess(int startBatchSize, int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize, string technicianNumber, bool shouldFilterDivisions, bool addMissingEntities) : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize, technicianNumber, shouldFilterDivisions, addMissingEntities, ServiceLifeStyle.Reuse)
        {
        }

        /// <summary>
        /// Returns a freshly built list each time it is read.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>
        {
            ProcessTypes.DeviceDownload, ProcessTypes.SpecificationUpload
        };

        protected override CompressedMessage<IEnumerable<Specification>> CallWebService(ISpecificationService service, IList<EvnovikSequenceNumberData> sequenceNumbers, int batchSizeToDownload)
        {
            // With AddMissingEntities off and no sequence numbers (null or empty), an empty
            // message comes back without a service call, and ProcessReceivedData then returns
            // false. With it on, the service is always called.
            if (!AddMissingEntities)
            {
                if (sequenceNumbers == null || !sequenceNumbers.Any())
                {
                    return new CompressedMessage<IEnumerable<Specification>>(new List<Specification>());
                }
            }
            return service.GetBatchEvnovikSpecificationData(sequenceNumbers, batchSizeToDownload, TechnicianNumber, ShouldFilterDivisions, AddMissingEntities);
        }

        protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<Specification>> serviceResponse, ref IList<EvnovikSequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
        {
            // Materialised once so the emptiness check and the later passes work on the same
            // items.
            List<Specification> downloadedSpecification = serviceResponse.DecompressData().ToList();
            if (!downloadedSpecification.Any())
            {
                LogEmptyResult(sequenceNumbers, progress, totalNumberOfItemsToDownload);
                return false;
            }

            Proxy.Current.Factory.CreateProxy<IDeviceProcess>();

            //we need to get the customer/location numbers for each device
            List<long> deviceIds = downloadedSpecification.Select(c => c.DeviceServerID).Distinct().ToList();

            // Location numbers tag the tracking entries written in Save; Distinct keeps each
            // device to a single lookup.
            IList<Tuple<long, string>> locationNumbers = GetCustomerLocationNumbersForDevices(deviceIds);

            Save(locationNumbers, downloadedSpecification, ref progress, totalNumberOfItemsToDownload);

            IProxy<IEvnovikDataUpdateTrackingProcess> trackingProcess = Proxy.Current.Factory.CreateProxy<IEvnovikDataUpdateTrackingProcess>();
            // The ref list is overwritten with the tracking rows now stored under "Specification",
            // so it includes the entries Save has just written.
            sequenceNumbers = trackingProcess.Call(x => x.GetByType("Specification")
                .Select(y => new EvnovikSequenceNumberData
                {
                    CustomerLocationNumber = y.CustomerLocationNumber,
                    SequenceNumber = y.SequenceNumber
                })).ToList();

            // True after a non-empty batch is saved; an empty batch returns false above.
            return true;
        }

        private IList<Tuple<long, string>> GetCustomerLocationNumbersForDevices(List<long> deviceServerIds)
        {
            //activate device proxy
            IProxy<IDeviceProcess> devProcess = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();

            List<Tuple<long, string>> locationNumbers = new List<Tuple<long, string>>();

            //Returns: Tuple (DeviceId, LocationNumber)
            //break down into batch size of 2000
            for (int i = 0; i <= deviceServerIds.Count / 2000; i++)
            {
                // Slices of 2000 ids per call: 4500 ids give passes i = 0, 1 and 2 with 2000, 2000
                // and 500 ids, appended in order.
                int skipNumber = i * 2000;
                List<long> devices = deviceServerIds.Skip(skipNumber).Take(2000).ToList();
                locationNumbers.AddRange(devProcess.Call(x => x.GetCustomerLocationNumbersForDevices(devices)));
            }
            return locationNumbers;
        }

        private void Save(IList<Tuple<long, string>> locationNumbers, IList<Specification> specifications, ref int progress, int totalNumberOfItemsToDownload)
        {
            //Create process proxy
            IProxy<ISpecificationProcess> specProc = Proxy.Current.Factory.CreateProxy<ISpecificationProcess>();
            // deviceCount is the number of specifications in the batch and goes to each
            // BeginTransaction. transactionCount is the running item count handed to
            // CommitTransaction.
            int deviceCount = specifications.Count;
            int transactionCount = 0;

            try
            {
                // Tracking entries are held back until the whole batch has been saved.
                List<IEvnovikDataUpdateTracking> sequenceNumbersToDownload = new List<IEvnovikDataUpdateTracking>();
                // Items are saved in ascending SequenceNumber order, so the tracking entries
                // follow the same order.
                foreach (var specification in specifications.OrderBy(x => x.SequenceNumber))
                {
                    transactionCount++;
                    BeginTransaction(deviceCount);

                    // The tuple holds server id, device server id, certificate, source and data,
                    // in that order. ServerId.Value throws when the id is null.
                    Tuple<long?, long, string, string, string> clientSpecification =
                        new Tuple<long?, long, string, string, string>(
                            specification.ServerID.Value,
                            specification.DeviceServerID,
                            specification.Certificate,
                            specification.Source,
                            specification.Data);

                    Logger.Info("Saving specification.  Server SpecificationID: " + specification.ServerID.Value +
                                ", Server DeviceID: " + specification.DeviceServerID + " ");

                    // The inner catch logs which specification and device failed, then rethrows to
                    // the outer catch, which rolls back.
                    try
                    {
                        specProc.Call(x => x.AddUpdateSpecificationDownload(clientSpecification));
                    }
                    catch (Exception)
                    {
                        Logger.Error("An error occurred saving specificaiton.  Server SpecificationID: " +
                        specification.ServerID.Value +
                        ", Server DeviceID: " + specification.DeviceServerID + " ");
                        throw;
                    }

                    // First throws when the device has no location tuple, and the outer catch
                    // handles it.
                    string locNumber = locationNumbers.First(x => x.Item1 == specification.DeviceServerID).Item2;
                    // The sequence number is cast to int before it is recorded.
                    AddEvnovikDataUpdateTrackingDataToList(sequenceNumbersToDownload, (int)specification.SequenceNumber, locNumber, null);

                    CommitTransaction(transactionCount);

                    progress++;
                    RaiseOnProgress(progress, totalNumberOfItemsToDownload);
                }
                // Runs only when the loop completes with no exception.
                UpdateDataTrackingData(sequenceNumbersToDownload);
            }
            catch (Exception ex)
            {
                // Logs through a logger resolved from the service locator, rolls back the current
                // transaction and rethrows the original exception.
                Castle.Core.Logging.ILogger logger = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Castle.Core.Logging.ILogger>();
                logger.Error("Error while saving specifications", ex);
                RollbackTransaction();
                throw;
            }
        }
    }
}
