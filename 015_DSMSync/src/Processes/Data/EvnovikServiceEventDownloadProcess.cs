/*
 * Downloads service events from the server in batches keyed by per-location sequence numbers and
 * stores them locally through the service event process. CallWebService fetches one compressed
 * batch. ProcessReceivedData decompresses it, looks up a location number for each distinct device,
 * and saves the events one transaction at a time in sequence order. It then reloads the stored
 * "ServiceEvent" tracking rows into the ref sequenceNumbers list, so the next CallWebService asks
 * from the new positions. Progress is passed by ref and goes up by one for each saved event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using EntityType = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.EntityType;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using ServiceEvent = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.ServiceEvent;
using ServiceEventDownloadContract = VALTEMEX.Client.BELDAVIK.Contracts.ServiceEventDownloadContract;

namespace DSMSync.Processes.Data
{
    public class EvnovikServiceEventDownloadProcess : NegotiableEvnovikDataDownloadProcess<IServiceEventService, CompressedMessage<IEnumerable<ServiceEvent>>>
    {
        public override ProcessTypes ProcessType => ProcessTypes.ServiceEventDownload;
        protected override SyncProcess SyncProcessType => SyncProcess.ServiceEvent;
        protected override EntityType EntityType => EntityType.ServiceEvent;
        protected override bool VerifyCountOnStart => false;
        protected override bool ManageUpdatedDatabaseFlag => false;

        /// <summary>
        /// Passes every argument to the base unchanged and fixes the proxy lifestyle to
        /// ServiceLifeStyle.Reuse.
        /// </summary>
        public EvnovikServiceEventDownloadProcess(int startBatchSize, int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize, string technicianNumber, bool shouldFilterDivisions, bool addMissingEntities) : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize, technicianNumber, shouldFilterDivisions, addMissingEntities, ServiceLifeStyle.Reuse)
        {
        }

        /// <summary>
        /// A new list is built on every read of this property.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>
        {
            ProcessTypes.DeviceDownload, ProcessTypes.ServiceEventUpload, ProcessTypes.DeleteData, ProcessTypes.EventTypeDownload
        };

        protected override CompressedMessage<IEnumerable<ServiceEvent>> CallWebService(IServiceEventService service, IList<EvnovikSequenceNumberData> sequenceNumbers, int batchSizeToDownload)
        {
            // When AddMissingEntities is off, a null or empty sequence list leaves nothing to ask
            // for, so an empty message is returned without calling the service;
            // ProcessReceivedData then finds zero items and returns false. When it is on, the
            // service is called even with no sequence numbers.
            if (!AddMissingEntities)
            {
                if (sequenceNumbers == null || !sequenceNumbers.Any())
                {
                    return new CompressedMessage<IEnumerable<ServiceEvent>>(new List<ServiceEvent>());
                }
            }
            return service.GetBatchEvnovikServiceEventData(sequenceNumbers, batchSizeToDownload, TechnicianNumber, ShouldFilterDivisions, AddMissingEntities);
        }

        protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<ServiceEvent>> serviceResponse, ref IList<EvnovikSequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
        {
            // The batch is decompressed into a list once, so it can be tested for emptiness and
            // enumerated again below.
            List<ServiceEvent> downloadedServiceEvents = serviceResponse.DecompressData().ToList();
            if (!downloadedServiceEvents.Any())
            {
                LogEmptyResult(sequenceNumbers, progress, totalNumberOfItemsToDownload);
                return false;
            }

            Proxy.Current.Factory.CreateProxy<IDeviceProcess>();

            //we need to get the customer/location numbers for each device
            List<long> deviceIds = downloadedServiceEvents.Select(c => c.DeviceServerId).Distinct().ToList();

            // Each tracking entry needs its device's location number; the ids are distinct, so
            // each device is looked up once.
            IList<Tuple<long, string>> locationNumbers = GetCustomerLocationNumbersForDevices(deviceIds);

            Save(locationNumbers, downloadedServiceEvents, ref progress, totalNumberOfItemsToDownload);

            IProxy<IEvnovikDataUpdateTrackingProcess> trackingProcess = Proxy.Current.Factory.CreateProxy<IEvnovikDataUpdateTrackingProcess>();
            // Replaces the caller's list with the tracking rows now stored for "ServiceEvent",
            // which include the entries written by Save.
            sequenceNumbers = trackingProcess.Call(x => x.GetByType("ServiceEvent")
                .Select(y => new EvnovikSequenceNumberData
                {
                    CustomerLocationNumber = y.CustomerLocationNumber,
                    SequenceNumber = y.SequenceNumber
                })).ToList();

            // True means a non-empty batch was saved; false is returned only for an empty batch.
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
                // Ids go out in slices of 2000. With 4500 ids the loop runs for i = 0, 1 and 2 and
                // sends 2000, 2000 and 500 ids, and the results are appended in that order.
                int skipNumber = i * 2000;
                List<long> devices = deviceServerIds.Skip(skipNumber).Take(2000).ToList();
                locationNumbers.AddRange(devProcess.Call(x => x.GetCustomerLocationNumbersForDevices(devices)));
            }
            return locationNumbers;
        }

        private void Save(IList<Tuple<long, string>> locationNumbers, IList<ServiceEvent> serviceEvents, ref int progress, int totalNumberOfItemsToDownload)
        { 
            //Create process proxy
            IProxy<IServiceEventProcess> sveProc = Proxy.Current.Factory.CreateProxy<IServiceEventProcess>();
            // deviceCount holds the number of events in the batch and goes to every
            // BeginTransaction call. transactionCount counts the items begun so far and goes to
            // CommitTransaction.
            int deviceCount = serviceEvents.Count;
            int transactionCount = 0;

            try
            {
                // Tracking entries are gathered here and written only after every event in the
                // batch has been saved.
                List<IEvnovikDataUpdateTracking> sequenceNumbersToDownload = new List<IEvnovikDataUpdateTracking>();
                // Saving in ascending SequenceNumber order keeps progress and the tracking entries
                // in the same order.
                foreach (var serviceEvent in serviceEvents.OrderBy(x => x.SequenceNumber))
                {
                    transactionCount++;
                    BeginTransaction(deviceCount);

                    // ServerId.Value throws InvalidOperationException when the server id is null,
                    // and that exception reaches the catch below.
                    ServiceEventDownloadContract serviceEventDownload = new ServiceEventDownloadContract()
                    {
                        DeviceServerId = serviceEvent.DeviceServerId,
                        ServiceEventFile = serviceEvent.File,
                        ServerId = serviceEvent.ServerId.Value,
                        EventType = serviceEvent.EventType,
                        TimeStamp = serviceEvent.TimeStamp,
                        Result = serviceEvent.Result,
                        SequenceNumber = serviceEvent.SequenceNumber,
                        TechnicianId = serviceEvent.TechnicianId,
                        DocumentLocation = serviceEvent.DocumentLocation,
                        ServiceTasks = new List<Tuple<string, DateTime, DateTime?, bool?>>()
                    };

                    // Each task becomes a tuple of task type, timestamp, TimeSpan and result, in
                    // that order.
                    foreach (var item in serviceEvent.ServiceTasks)
                    {
                        Tuple<string, DateTime, DateTime?, bool?> task = new Tuple<string,DateTime,DateTime?,bool?>(item.TaskType, item.TimeStamp, item.TimeSpan, item.Result);
                        serviceEventDownload.ServiceTasks.Add(task);
                    }

                    sveProc.Call(x => x.AddUpdateServiceEventDownload(serviceEventDownload));
                    // First throws when no tuple matches the device. The catch then logs the
                    // error, rolls back and rethrows.
                    string locNumber = locationNumbers.First(x => x.Item1 == serviceEvent.DeviceServerId).Item2;
                    AddEvnovikDataUpdateTrackingDataToList(sequenceNumbersToDownload, serviceEvent.SequenceNumber, locNumber, null);

                    CommitTransaction(transactionCount);
                    progress++;
                    RaiseOnProgress(progress, totalNumberOfItemsToDownload);
                }
                // Reached only if every event saved without an exception.
                UpdateDataTrackingData(sequenceNumbersToDownload);
            }
            catch (Exception ex)
            {
                // Resolves a logger through the service locator, logs, rolls back the open
                // transaction and rethrows, so the caller sees the original exception.
                Castle.Core.Logging.ILogger logger = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Castle.Core.Logging.ILogger>();
                logger.Error("Error while saving service events", ex);
                RollbackTransaction();
                throw;
            }
        }
    }
}
