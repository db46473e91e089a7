/*
 * Downloads device dimensioning configurations from the server in batches keyed by per-location
 * sequence numbers and stores them in the local database through client process proxies.
 * CallWebService requests a batch. ProcessReceivedData decompresses the batch, resolves each
 * device's customer location number, and saves every configuration inside the transaction helpers.
 * It then rebuilds the sequence-number list from the local tracking records and hands it back
 * through the ref parameter. An empty batch is logged and reported as false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using DSMApplication.Service.Utilities;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using EntityType = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.EntityType;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using Microsoft.Practices.ServiceLocation;
using Castle.Core.Logging;


namespace DSMSync.Processes.Data
{
    public class EvnovikDeviceDimensioningConfigurationDownloadProcess : NegotiableEvnovikDataDownloadProcess<IDeviceDimensioningConfigurationService, CompressedMessage<IEnumerable<DeviceDimensioningConfiguration>>>
    {
        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.DeviceDimensioningConfigurationDownload; }
        }

        protected override SyncProcess SyncProcessType
        {
            get { return SyncProcess.DeviceDimensioningConfiguration; }
        }

        protected override EntityType EntityType
        {
            get { return EntityType.DeviceDimensioningConfiguration; }
        }

        protected override bool VerifyCountOnStart
        {
            get { return false; }
        }

        protected override bool ManageUpdatedDatabaseFlag
        {
            get { return false; }
        }

        /// <summary>
        /// Forwards all settings to the base class and fixes the service lifestyle to Recreate.
        /// </summary>
        public EvnovikDeviceDimensioningConfigurationDownloadProcess(int startBatchSize, int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize, string technicianNumber, bool shouldFilterDivisions, bool addMissingEntities)
            : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize, technicianNumber, shouldFilterDivisions, addMissingEntities, ServiceLifeStyle.Recreate)
        {
        }

	    /// <summary>
	    /// Builds a new list on every read, naming the device, dimensioning-upload,
	    /// dimensioner-type and delete-data processes.
	    /// </summary>
	    protected override IList<ProcessTypes> ProcessDependencies
	    {
		    get { return new List<ProcessTypes> { ProcessTypes.DeviceDownload, ProcessTypes.DeviceDimensioningConfigurationUpload, ProcessTypes.DimensionerTypeDownload, ProcessTypes.DeleteData}; }
	    }

	    protected override CompressedMessage<IEnumerable<DeviceDimensioningConfiguration>> CallWebService(IDeviceDimensioningConfigurationService service,
            IList<EvnovikSequenceNumberData> sequenceNumbers, int batchSizeToDownload)
        {
            // Only when missing entities are not requested does a null or empty sequence list skip
            // the service and yield an empty message. When AddMissingEntities is true, the service
            // is called even with a null list.
            if (AddMissingEntities == false)
            {
                if (sequenceNumbers == null || sequenceNumbers.Any() == false)
                {
                    return new CompressedMessage< IEnumerable< DeviceDimensioningConfiguration>>(new List<DeviceDimensioningConfiguration>());
                }
            }
            return service.GetBatchEvnovikDeviceDimensioningConfigurationData(sequenceNumbers, batchSizeToDownload,
                TechnicianNumber, ShouldFilterDivisions, AddMissingEntities);
        }

        protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<DeviceDimensioningConfiguration>> serviceResponse, ref IList<EvnovikSequenceNumberData> sequenceNumbers,
            ref int progress, int totalNumberOfItemsToDownload)
        {
            // ToList materialises the decompressed data once, so the emptiness check and the later
            // passes do not decompress it again.
            var receivedDeviceDimensioningConfiguration = serviceResponse.DecompressData().ToList();
            if (receivedDeviceDimensioningConfiguration.Any() == false)
            {
                LogEmptyResult(sequenceNumbers, progress, totalNumberOfItemsToDownload);
                return false;
            }


            var deviceProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
            // Configurations often share a device, so ids are de-duplicated before the lookup:
            // devices 5, 5, 9 give [5, 9].
            var deviceServerIds = receivedDeviceDimensioningConfiguration.Select(c => c.DeviceId).Distinct().ToList();
            var locationNumbers = GetCustomerLocationNumbersForDevices(deviceServerIds);

            // Save advances progress through the ref parameter, one step per stored configuration.
            Save(deviceProxy, locationNumbers, receivedDeviceDimensioningConfiguration, ref progress, totalNumberOfItemsToDownload);

            IProxy<IEvnovikDataUpdateTrackingProcess> evnovikDataUpdateTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IEvnovikDataUpdateTrackingProcess>();
            // Rereads the "DeviceDimensioningConfiguration" tracking records that Save has just
            // updated, so the caller receives the latest sequence number for each customer
            // location.
            sequenceNumbers = evnovikDataUpdateTrackingProcess.Call(x => x.GetByType("DeviceDimensioningConfiguration").Select(y => new EvnovikSequenceNumberData() { CustomerLocationNumber = y.CustomerLocationNumber, SequenceNumber = y.SequenceNumber })).ToList();
            return true;
        }

        private IList<Tuple<long, string>> GetCustomerLocationNumbersForDevices(List<long> deviceServerIds)
        {
            var deviceProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
            var locationNumberTuples = new List<Tuple<long, string>>();
            // Queries the ids in chunks of 2000. For 4500 ids, i runs 0..2 and takes 2000, 2000
            // and 500 ids. For exactly 4000 ids, i also runs 0..2, and the last call gets an empty
            // range.
            for (int i = 0; i <= deviceServerIds.Count / 2000; i++)
            {
                var skip = i * 2000;
                var range = deviceServerIds.Skip(skip).Take(2000).ToList();
                locationNumberTuples.AddRange(deviceProxy.Call(x => x.GetCustomerLocationNumbersForDevices(range)));
            }
            return locationNumberTuples;
        }

		/// <summary>
		/// Stores each configuration between BeginTransaction and CommitTransaction, collects one
		/// tracking entry per item, and writes all of them only after the whole loop succeeds. Any
		/// exception rolls back and is rethrown.
		/// </summary>
		private void Save(IProxy<IDeviceProcess> deviceProxy, IList<Tuple<long, string>> locationNumbers,
            IList<DeviceDimensioningConfiguration> configurations, 
            ref int progress, int totalNumberOfItemsToDownload)
        {
            var deviceDimensioningConfigurationProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceDimensioningConfigurationProcess>();

            int total = configurations.Count;
            int itemsSaved = 0;

            try
            {
                var dataUpdateTracking = new List<IEvnovikDataUpdateTracking>();

                // Ascending sequence order means the tracking entries are appended from lowest to
                // highest.
                foreach (var item in configurations.OrderBy(x => x.SequenceNumber))
                {
                    ((long?)item.DeviceId).LogIfNull(configurations, Logger);
                    // The count is taken before saving, so CommitTransaction receives the 1-based
                    // position of the current item.
                    itemsSaved++;

                    BeginTransaction(total);

                    // ServerId.Value and the four nested size objects are dereferenced directly. A
                    // null in any of them throws here and lands in the catch block.
                    var clientDeviceDimensioningConfiguration = new DeviceDimensioningConfigurationContract(
                        item.ServerId.Value, item.DeviceId, item.ConveyorSpeedUnitOfMeasure,
                        item.DimensionerType, item.MaxConveyorSpeed,
                        new DimensionContract(item.MaxObjectSize.Height, item.MaxObjectSize.Width, item.MaxObjectSize.Length),
                        new DimensionContract(item.MinObjectSize.Height, item.MinObjectSize.Width, item.MinObjectSize.Length),
                        item.Name,
                        new DimensionContract(item.Readability.Height, item.Readability.Width, item.Readability.Length),
                        new DimensionContract(item.Tolerance.Height, item.Tolerance.Width, item.Tolerance.Length), item.UnitOfMeasure, false, item.ApprovalNumber);


                    deviceDimensioningConfigurationProxy.Call(x =>
                        x.AddUpdateDeviceDimensioningConfigurationDownload(clientDeviceDimensioningConfiguration));

                    // First throws if the location lookup returned no tuple for this device. That
                    // exception also triggers the rollback.
                    var customerLocationNumber =
                        locationNumbers.First(x => x.Item1 == item.DeviceId).Item2;

                    // The sequence number is narrowed to int, and the null type name marks the
                    // entry as belonging to this process.
                    AddEvnovikDataUpdateTrackingDataToList(dataUpdateTracking, (int)item.SequenceNumber, customerLocationNumber, null);
                    CommitTransaction(itemsSaved);
                    progress++;
                    RaiseOnProgress(progress, totalNumberOfItemsToDownload);
                }

                // Runs only when every item succeeded. After an exception, none of the collected
                // tracking entries is written.
                UpdateDataTrackingData(dataUpdateTracking);
            }
            catch (Exception ex)
            {
                // Logs through the service locator, rolls back the open transaction, and rethrows
                // with the original stack.
                ServiceLocator.Current.GetInstance<ILogger>().Error("Error while saving device dimensioning configuration download data", ex);
                RollbackTransaction();
                throw;
            }
        }
    }
}
