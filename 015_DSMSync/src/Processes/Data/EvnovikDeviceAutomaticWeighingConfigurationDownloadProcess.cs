/*
 * Downloads automatic weighing configurations for devices from the sync service in negotiated
 * batches and stores them through local process proxies. Each request carries the
 * per-customer-location sequence numbers already stored, so the server can return only newer
 * configurations. StartDownloading creates a correlation id that is logged and sent with every
 * batch request of the run. For each received batch, ProcessReceivedData resolves each device's
 * customer location number, then Save writes the configurations in ascending sequence order along
 * with tracking entries. The sequence numbers are then reloaded from tracking storage to drive the
 * next request.
 */
using AutoMapper;
using DSMSync.Mapping;
using static DSMUtilities.Utilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Device.SyncService.Models;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using EntityType = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.EntityType;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using DSMApplication.Service.Utilities;
using DSMSync.Utilities;
using System.ServiceModel;

namespace DSMSync.Processes.Data
{
    public class EvnovikDeviceAutomaticWeighingConfigurationDownloadProcess : NegotiableEvnovikDataDownloadProcess<IDeviceSyncService, GetEvnovikAWIDeviceConfigurationsForDownloadResponse>
    {
        /// <summary>
        /// Set anew in StartDownloading and passed to every CallWebService request, so all batches
        /// of one run share one id in the logs and on the service side.
        /// </summary>
        private string correlationId = string.Empty;
        public override ProcessTypes ProcessType => ProcessTypes.DeviceAutomaticWeighingConfigurationDownload;

        protected override SyncProcess SyncProcessType => SyncProcess.DeviceAutomaticWeighingConfiguration;

        protected override EntityType EntityType => EntityType.DeviceAutomaticWeighingConfiguration;

        protected override bool VerifyCountOnStart => false;
        protected override bool ManageUpdatedDatabaseFlag => false;

        public EvnovikDeviceAutomaticWeighingConfigurationDownloadProcess(
            int startBatchSize,
            int maxNegotiationAttempts,
            int saveItemInLocalDbTransactionSize,
            string technicianNumber,
            bool shouldFilterDivisions,
            bool addMissingEntities)
            : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize, technicianNumber, shouldFilterDivisions,
                  addMissingEntities,
            ServiceLifeStyle.Reuse)
        { }

        public override void Start(int count)
        {
            base.Start(count);
        }

        /// <summary>
        /// Processes listed here are declared as prerequisites of this download, including the
        /// upload of the same entity type and the device and dimensioner type downloads.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                return new List<ProcessTypes>
                {
                    ProcessTypes.DeviceDownload,
                    ProcessTypes.DeviceAutomaticWeighingConfigurationUpload,
                    ProcessTypes.DimensionerTypeDownload,
                    ProcessTypes.DeleteData,
                };
            }
        }

        protected override void StartDownloading(int count)
        {
            // A fresh id per download run lets log lines and server calls from the same run be
            // matched up.
            correlationId = System.Guid.NewGuid().ToString();
            Logger.Info(correlationId + ": " + CreateOnStartMessage(count));
            base.StartDownloading(count);
        }

        protected override GetEvnovikAWIDeviceConfigurationsForDownloadResponse CallWebService(IDeviceSyncService service, IList<EvnovikSequenceNumberData> sequenceNumbers, int batchSizeToDownload)
        {
            // When missing entities are not requested and there are no stored sequence numbers,
            // the service is not called and an empty response is returned instead.
            if (!AddMissingEntities)
            {
                if (sequenceNumbers == null || !sequenceNumbers.Any())
                {
                    return new GetEvnovikAWIDeviceConfigurationsForDownloadResponse();
                }
            }

            // AutoMapper turns the locally tracked sequence numbers into the request's sequence
            // data list.
            var sequenceDatas = Mapper.Map<List<EvnovikSequenceData>>(sequenceNumbers);

            var request = new GetEvnovikAWIDeviceConfigurationsForDownloadRequest()
            {
                BatchSize = batchSizeToDownload,
                AddMissingEntities = AddMissingEntities,
                ShouldFilterDivisions = ShouldFilterDivisions,
                TechnicianNumber = TechnicianNumber,

            };

            request.EvnovikSequenceDatas.AddRange(sequenceDatas);

            // The base class expects a synchronous result, so the async service call is blocked on
            // here; a fault from the call is rethrown directly rather than wrapped.
            return service.GetEvnovikAWIDeviceConfigurationForDownloadAsync(request, correlationId)
                .GetAwaiter().GetResult();
        }

        protected override bool ProcessReceivedData(GetEvnovikAWIDeviceConfigurationsForDownloadResponse serviceResponse, ref IList<EvnovikSequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
        {
            // An empty batch is logged and reported as false, which tells the base download loop
            // that no data came back.
            if (!serviceResponse.DeviceAutomaticWeighingConfigurations.Any())
            {
                LogEmptyResult(sequenceNumbers, progress, totalNumberOfItemsToDownload);
                return false;
            }

            var deviceProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
            // Duplicate device ids are removed so each device's location number is looked up only
            // once.
            var deviceServerIds = serviceResponse.DeviceAutomaticWeighingConfigurations.Select(c => c.DeviceId).Distinct().ToList();
            var locationNumbers = GetCustomerLocationNumbersForDevices(deviceServerIds);

            Save(deviceProxy, locationNumbers, serviceResponse.DeviceAutomaticWeighingConfigurations, ref progress, totalNumberOfItemsToDownload);
            var evnovikDataUpdateTrackingProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IEvnovikDataUpdateTrackingProcess>();
            // The ref list is replaced with every tracked sequence number of this entity type,
            // including the entries just saved, so the next request asks for data past them.
            sequenceNumbers = evnovikDataUpdateTrackingProxy.Call(x =>
                x.GetByType("DeviceAutomaticWeighingConfiguration").Select(y =>
                    new EvnovikSequenceNumberData()
                    {
                        CustomerLocationNumber = y.CustomerLocationNumber,
                        SequenceNumber = y.SequenceNumber
                    })).ToList();
            return true;
        }

        /// <summary>
        /// Builds pairs of device id and customer location number by querying the device process in
        /// chunks of at most 2000 ids.
        /// </summary>
        private IList<Tuple<long, string>> GetCustomerLocationNumbersForDevices(List<long> deviceServerIds)
        {
            var proxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
            var customerLocationNumbers = new List<Tuple<long, string>>();

            // The loop runs Count / 2000 + 1 times; for example, 4500 ids give passes i = 0, 1, 2
            // with ranges 0–1999, 2000–3999 and 4000–4499.
            for (int i = 0; i <= deviceServerIds.Count / 2000; i++)
            {
                var skip = i * 2000;
                var range = deviceServerIds.Skip(skip).Take(2000).ToList();
                customerLocationNumbers.AddRange(proxy.Call(x => x.GetCustomerLocationNumbersForDevices(range)));
            }

            return customerLocationNumbers;
        }

        /// <summary>
        /// Writes each configuration in its own transaction and collects tracking entries, which
        /// are stored only after every configuration has been written.
        /// </summary>
        private void Save(
            VALTEMEX.Service.Proxy.IProxy<IDeviceProcess> deviceProxy,
            IList<Tuple<long, string>> locationNumbers,
            IList<AutomaticWeighingConfiguration> configurations,
            ref int progress,
            int totalNumberOfItemsToDownload)
        {
            var automaticWeighingProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceAutomaticWeighingConfigurationProcess>();

            var max = configurations.Count;
            var transactionNumber = 0;
            try
            {
                var evnovikDataUpdateTracking = new List<IEvnovikDataUpdateTracking>();

                // Ordering by sequence number means the tracking entries are built in ascending
                // order.
                foreach (var deviceAutomaticWeighingConfiguration in configurations.OrderBy(x => x.SequenceNumber))
                {
                    transactionNumber++;
                    BeginTransaction(max);

                    // The conveyors are stored as a JSON object with a single Conveyors property,
                    // serialized with NullableDoubleConverter, and lane width and maximum belt
                    // speed are cast to decimal.
                    var clientDeviceAutomaticWeighingConfiguration = new DeviceAutomaticWeighingConfigurationContract(
          deviceAutomaticWeighingConfiguration.DeviceAutomaticWeighingConfigurationId,
          deviceAutomaticWeighingConfiguration.DeviceId,
          JsonConvert.SerializeObject(new { Conveyors = deviceAutomaticWeighingConfiguration.Conveyors }, converters: new NullableDoubleConverter()),
          deviceAutomaticWeighingConfiguration.AutomaticWeighingTypeCode,
          deviceAutomaticWeighingConfiguration.NumberOfLanes,
          deviceAutomaticWeighingConfiguration.WeighingConveyorsPerLanes,
          deviceAutomaticWeighingConfiguration.AutomaticWeighingClassCode,
          deviceAutomaticWeighingConfiguration.MassUnitOfMeasureCode,
          deviceAutomaticWeighingConfiguration.SpeedLengthUnitOfMeasureCode,
          deviceAutomaticWeighingConfiguration.SpeedTimeUnitOfMeasureCode,
          deviceAutomaticWeighingConfiguration.LengthUnitOfMeasureCode,
          deviceAutomaticWeighingConfiguration.ConfigurationName,
          false,
          (decimal)deviceAutomaticWeighingConfiguration.LaneWidth,
          (decimal)deviceAutomaticWeighingConfiguration.MaxBeltSpeed,
          deviceAutomaticWeighingConfiguration.IsBidirectional
            );

                    automaticWeighingProxy.Call(x => x.AddUpdateDeviceAutomaticWeighingConfigurationDownload(clientDeviceAutomaticWeighingConfiguration));
                    // First throws when no location number was returned for the device; the catch
                    // below logs that, rolls back and rethrows.
                    var locationNumber = locationNumbers.First(x => x.Item1 == deviceAutomaticWeighingConfiguration.DeviceId).Item2;
                    AddEvnovikDataUpdateTrackingDataToList(evnovikDataUpdateTracking, deviceAutomaticWeighingConfiguration.SequenceNumber, locationNumber);

                    CommitTransaction(transactionNumber);
                    progress++;
                    RaiseOnProgress(progress, totalNumberOfItemsToDownload);
                }

                // This is reached only if no item failed, so tracking is never updated for a
                // partly saved batch.
                UpdateDataTrackingData(evnovikDataUpdateTracking);
            }
            catch (Exception e)
            {
                // Any failure rolls back the current transaction and is rethrown, so the caller
                // sees the error after it has been logged.
                ServiceLocator.Current.GetInstance<Castle.Core.Logging.ILogger>().Error("Error while saving device automatic weighing configuration download data", e);
                RollbackTransaction();
                throw;
            }
        }
    }
}
