/*
 * Downloads device weighing configurations from the server in negotiated batches and saves them
 * through the local device weighing configuration process. CallWebService fetches a batch keyed by
 * the current sequence numbers. ProcessReceivedData decompresses the batch, looks up each device's
 * customer location number in chunks of 2000 ids, and saves the items in sequence-number order.
 * Each saved item queues a tracking entry with its sequence number and location number, and the
 * queued entries are written together after the batch. The sequence numbers for the next call are
 * then reread from the tracking store for type "DeviceWeighingConfiguration", and a false return
 * marks an empty batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using EntityType = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.EntityType;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using Microsoft.Practices.ServiceLocation;

namespace DSMSync.Processes.Data
{
    public class EvnovikDeviceWeighingConfigurationDownloadProcess : NegotiableEvnovikDataDownloadProcess<
        IDeviceWeighingConfigurationService, CompressedMessage<IEnumerable<DeviceWeighingConfiguration>>>
    {
        public override ProcessTypes ProcessType => ProcessTypes.DeviceWeighingConfigurationDownload;

        protected override SyncProcess SyncProcessType
            => SyncProcess.DeviceWeighingConfiguration;

        protected override EntityType EntityType
            => EntityType.DeviceWeighingConfiguration;

        protected override bool VerifyCountOnStart
            => false;

        protected override bool ManageUpdatedDatabaseFlag
            => false;

        /// <summary>
        /// All settings go to the base class unchanged, and the service proxy lifestyle is fixed to
        /// Reuse.
        /// </summary>
        public EvnovikDeviceWeighingConfigurationDownloadProcess(int startBatchSize,
            int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize,
            string technicianNumber, bool shouldFilterDivisions, bool addMissingEntities)
            : base(startBatchSize, maxNegotiationAttempts,
                saveItemInLocalDbTransactionSize, technicianNumber, shouldFilterDivisions,
                addMissingEntities, ServiceLifeStyle.Reuse)
        {
        }

        /// <summary>
        /// A new list is built on every read; it names the process types this download declares as
        /// prerequisites, including the upload of weighing configurations.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>()
        {
            ProcessTypes.DeviceDownload,
            ProcessTypes.DeviceWeighingConfigurationUpload,
            ProcessTypes.InstrumentTypeDownload,
            ProcessTypes.DeleteData
        };

        protected override CompressedMessage<IEnumerable<DeviceWeighingConfiguration>> CallWebService(
            IDeviceWeighingConfigurationService service, IList<EvnovikSequenceNumberData> sequenceNumbers, int batchSizeToDownload)
        {
            // Without AddMissingEntities, a null or empty sequence-number list returns an empty
            // message and the service is never called; with AddMissingEntities the service is
            // called even when there are no sequence numbers.
            if (!AddMissingEntities)
            {
                if (sequenceNumbers == null || !sequenceNumbers.Any())
                {
                    return new CompressedMessage<IEnumerable<DeviceWeighingConfiguration>>(
                        new List<DeviceWeighingConfiguration>());
                }
            }

            return
                service.GetBatchEvnovikDeviceWeighingConfigurationData(sequenceNumbers,
                    batchSizeToDownload,
                    TechnicianNumber,
                    ShouldFilterDivisions,
                    AddMissingEntities);
        }

        protected override bool ProcessReceivedData(
            CompressedMessage<IEnumerable<DeviceWeighingConfiguration>> serviceResponse,
            ref IList<EvnovikSequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
        {
            // The whole batch is decompressed into memory once; an empty list logs the current
            // progress and returns false.
            var configurations = serviceResponse.DecompressData().ToList();

            if (!configurations.Any())
            {
                LogEmptyResult(sequenceNumbers, progress, totalNumberOfItemsToDownload);
                return false;
            }

            var deviceProcessProxy = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
            // Distinct ids stop the location lookup from asking twice for a device that has
            // several configurations in the same batch.
            var deviceServerIds = configurations.Select(c => c.DeviceServerId).Distinct().ToList();
            var locationNumbers = GetCustomerLocationNumbersForDevices(deviceServerIds);

            Save(deviceProcessProxy, locationNumbers, configurations, ref progress, totalNumberOfItemsToDownload);

            var proxy = Proxy.Current.Factory.CreateProxy<IEvnovikDataUpdateTrackingProcess>();

            // The ref list is replaced with everything the tracking store now holds for this
            // entity type, and the next CallWebService receives that list.
            sequenceNumbers = proxy.Call((x) => x.GetByType("DeviceWeighingConfiguration")
                       .Select(y => new EvnovikSequenceNumberData
                       {
                           CustomerLocationNumber = y.CustomerLocationNumber,
                           SequenceNumber = y.SequenceNumber
                       })).ToList();

            return true;
        }

        private IList<Tuple<long, string>> GetCustomerLocationNumbersForDevices(List<long> deviceServerIds)
        {
            var proxy = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
            var retData = new List<Tuple<long, string>>();

            // Integer division with an inclusive bound gives Count/2000 + 1 passes. For 4500 ids,
            // passes 0, 1 and 2 cover 0–1999, 2000–3999 and 4000–4499. For an exact multiple such
            // as 4000, or for an empty list, the last pass has an empty range, and that range is
            // still sent to the service.
            for (var i = 0; i <= deviceServerIds.Count / 2000; i++)
            {
                var start = i * 2000;

                var range = deviceServerIds
                    .Skip(start)
                    .Take(2000)
                    .ToList();

                // Results are appended in chunk order as pairs of device server id and customer
                // location number, which Save later searches by device id.
                retData.AddRange(proxy.Call(x => x.GetCustomerLocationNumbersForDevices(range)));
            }

            return retData;
        }

        private void Save(IProxy<IDeviceProcess> deviceProxy, IList<Tuple<long, string>> locationNumbers,
            IList<DeviceWeighingConfiguration> configurations, ref int progress, int totalNumberOfItemsToDownload)
        {
            var process = Proxy.Current.Factory.CreateProxy<IDeviceWeighingConfigurationProcess>();
            var totalItems = configurations.Count;
            var totalSaved = 0;
            
            try
            {
                var dataTrackingData = new List<IEvnovikDataUpdateTracking>();

                // Items are saved in ascending sequence-number order, whatever order the service
                // returned them in.
                foreach (var deviceWeighingConfiguration in configurations.OrderBy(x => x.SequenceNumber).ToList())
                {
                    DeviceIdLogger.LogIfNull(deviceWeighingConfiguration.DeviceServerId, configurations, this.Logger);

                    // totalSaved counts the items started so far and is passed to
                    // CommitTransaction, while BeginTransaction receives the size of the whole
                    // batch.
                    totalSaved++;
                    BeginTransaction(totalItems);

                    var clientDeviceWeighingConfiguration = new DeviceWeighingConfigurationContract(
                        deviceWeighingConfiguration.ServerId.Value,
                        deviceWeighingConfiguration.DeviceServerId,
                        deviceWeighingConfiguration.Name,
                        deviceWeighingConfiguration.Capacity1,
                        deviceWeighingConfiguration.Capacity2,
                        deviceWeighingConfiguration.Capacity3,
                        deviceWeighingConfiguration.Capacity4,
                        deviceWeighingConfiguration.D1,
                        deviceWeighingConfiguration.D2,
                        deviceWeighingConfiguration.D3,
                        deviceWeighingConfiguration.D4,
                        deviceWeighingConfiguration.E1,
                        deviceWeighingConfiguration.E2,
                        deviceWeighingConfiguration.E3,
                        deviceWeighingConfiguration.E4,
                        deviceWeighingConfiguration.RangeType,
                        deviceWeighingConfiguration.Class,
                        deviceWeighingConfiguration.UnitOfMeasure,
                        deviceWeighingConfiguration.InstrumentType,
                        deviceWeighingConfiguration.Ranges,
                        false,
                        deviceWeighingConfiguration.CellId);

                    process.Call((x) => x.AddUpdateDeviceWeighingConfigurationDownload(clientDeviceWeighingConfiguration));

                    // First throws InvalidOperationException when no location was returned for
                    // this device id; the catch below then calls RollbackTransaction and rethrows.
                    var locationNumber = locationNumbers
                        .First(x => x.Item1 == deviceWeighingConfiguration.DeviceServerId)
                        .Item2;

                    // The sequence number is narrowed to int for the tracking entry. The entry is
                    // only queued here and is written after the loop.
                    AddEvnovikDataUpdateTrackingDataToList(dataTrackingData, (int) deviceWeighingConfiguration.SequenceNumber,
                        locationNumber, null);

                    this.CommitTransaction(totalSaved);
                    
                    // progress is a ref counter shared with the caller, so it keeps counting
                    // across batches and is reported after each item.
                    progress++;
                    RaiseOnProgress(progress, totalNumberOfItemsToDownload);
                }

                // Tracking entries are written once for the whole batch, so a failure on any item
                // means none of this batch's entries are written.
                this.UpdateDataTrackingData(dataTrackingData);
            }
            catch (Exception e)
            {
                // The exception is logged through the container's logger, the open transaction is
                // rolled back, and the original exception is rethrown to the caller.
                ServiceLocator.Current.GetInstance<Castle.Core.Logging.ILogger>()
                    .Error("Error while saving device weighing configuration download data", e);

                this.RollbackTransaction();
                throw;
            }
        }
    }
}
