/*
 * Downloads device automatic weighing configurations from the sync service into the local store,
 * one provider and territory pair at a time. Start creates a correlation ID and reports the start.
 * It then picks bulk mode, where the server returns file bytes that are loaded in one call, or
 * record mode, where each configuration is mapped and saved on its own. Both modes take their
 * positions from GetSequenceNumberData and request batches from each pair's sequence number. Each
 * batch is saved with its tracking row in one transaction, and the in-memory position moves
 * forward until a batch comes back smaller than the batch size.
 */
using VALTEMEX.Data.Core;
using AutoMapper;
using Castle.Core.Logging;
using BELDAVIK.WPF.Core.Common;
using DSMSync.Mapping;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;
using VALTEMEX.Device.SyncService.Models;
using VALTEMEX.Reporting.Core;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Service.Proxy;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static DSMUtilities.Utilities;
using static DSMUtilities.Proxy;

namespace DSMSync.Processes.Data
{

    public class DeviceAutomaticWeighingConfigurationDownloadProcess : DataProcessBase
    {
        /// <summary>
        /// The file is created in BulkFolderPath. The same path is reused for every batch: it is
        /// overwritten and then deleted after each save.
        /// </summary>
        const string BulkFileName = "DeviceAutomaticWeighingConfiguration.csv";
        const string SyncAWIDevice = "SYNC_DEVICEAUTOMATICWEIGHINGCONFIGURATION";
        /// <summary>
        /// Data type key used both to query tracking rows and to stamp the rows this process saves.
        /// </summary>
        const string AWIDeviceConfiguration = "DeviceAutomaticWeighingConfiguration";
        /// <summary>
        /// Set to a new GUID by each Start call. It prefixes every log line and is passed to the
        /// service calls of that run.
        /// </summary>
        string correlationId;

        /// <summary>
        /// Lazy, so the service locator is not queried when the object is constructed; it is
        /// queried on first use.
        /// </summary>
        Lazy<IDeviceSyncService> DeviceSyncService;
        Lazy<ILogger> Logger;

        /// <summary>
        /// Also the end condition: a batch with fewer items than this finishes a pair. It must be
        /// positive, because with zero the test downloaded &lt; 0 never becomes true and the loop
        /// never exits.
        /// </summary>
        int DeviceAutomaticWeighingConfigurationBatchSize { get; }
        string BulkFolderPath { get; }

        public DeviceAutomaticWeighingConfigurationDownloadProcess(int batchSize, string bulkFolderPath)
        {
            DeviceAutomaticWeighingConfigurationBatchSize = batchSize;
            BulkFolderPath = bulkFolderPath;
            DeviceSyncService = new Lazy<IDeviceSyncService>(() => Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IDeviceSyncService>());
            Logger = new Lazy<ILogger>(() => Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>());
        }

        /// <summary>
        /// Builds the start positions for a download. It keeps tracking rows for this data type
        /// whose territory is null or is assigned to the user. It then adds a zero-sequence entry
        /// for each assigned pair not already present. Example: a tracking row P1/T1 at 40 and
        /// assigned pairs P1/T1 and P2/T2 give P1/T1 at 40 and P2/T2 at 0.
        /// </summary>
        internal static List<ServiceTerritoryProviderContract> GetSequenceNumberData()
        {
            var assignedServiceProviders = GetServiceProvidersForUser(ConfigurationData.UserName);
            List<ServiceTerritoryProviderContract> tempSeqNumberData = new List<ServiceTerritoryProviderContract>();
            Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByType(AWIDeviceConfiguration)).ForEach(x =>
            {
                // Only the territory is compared here, not the provider ID.
                var isAssigned = x.Territory != null && assignedServiceProviders.Any(d => d.ServiceTerritory == x.Territory.ServiceTerritory);
                // Rows with no territory are always kept, with a null Territory in the result.
                if (x.Territory == null || isAssigned)
                {
                    var seqData = new ServiceTerritoryProviderContract()
                    {
                        SequenceNumber = x.SequenceNumber,
                        ProviderNumber = x.ServiceProviderId,
                        Territory = x.Territory?.ServiceTerritory
                    };

                    tempSeqNumberData.Add(seqData);
                }
            });

            foreach (var provider in assignedServiceProviders.ToList())
            {
                // Both provider and territory must match, ignoring case, for the assigned pair to
                // count as already tracked.
                bool itemExists = tempSeqNumberData.Any(seqData => provider.ServiceProviderId.Equals(seqData.ProviderNumber, StringComparison.InvariantCultureIgnoreCase)
                                                                   && provider.ServiceTerritory.Equals(seqData.Territory, StringComparison.InvariantCultureIgnoreCase));
                if (!itemExists)
                {
                    var seqData = new ServiceTerritoryProviderContract()
                    {
                        SequenceNumber = 0,
                        ProviderNumber = provider.ServiceProviderId,
                        Territory = provider.ServiceTerritory
                    };
                    tempSeqNumberData.Add(seqData);
                }
            }

            return tempSeqNumberData;
        }

        public override string MessageKey { get { return TranslationDictionary.GetText(SyncAWIDevice) + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); } }
        public override ProcessTypes ProcessType { get { return ProcessTypes.DeviceAutomaticWeighingConfigurationDownload; } }
        /// <summary>
        /// Declares the process types this download depends on; how they are applied is left to
        /// DataProcessBase.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies { get { return new List<ProcessTypes>() { ProcessTypes.DeviceDownload, ProcessTypes.DeviceAutomaticWeighingConfigurationUpload
            , ProcessTypes.AutomaticWeighingTypeDownload, ProcessTypes.DeleteData}; } }

        /// <summary>
        /// Bulk path: it fetches raw file bytes per batch and hands them to
        /// BulkSaveDeviceAutomaticWeighingConfigurationsInDB, which writes them to the file path
        /// built below.
        /// </summary>
        private void BulkDownloadItems(int count)
        {
            var bulkFilePath = Path.Combine(BulkFolderPath, BulkFileName);

            try
            {
                var sequenceNumberData = GetSequenceNumberData();
                var totalAWIDeviceCount = 0;
                bool totalConfigurationCompleted = false;

                foreach (var sequenceData in sequenceNumberData)
                {
                    // Reset for each pair so that every pair is read until its own short batch.
                    totalConfigurationCompleted = false;
                    while (!totalConfigurationCompleted)
                    {
                        (byte[] bulkData, int maxSequenceNumber, int downloadedDeviceAWIDeviceCount) =
                            GetDeviceAutomaticWeighingConfigurationBulkData(sequenceData, correlationId);
                        // Running total across all pairs. It is passed to OnProgress and used in
                        // the completion message.
                        totalAWIDeviceCount += downloadedDeviceAWIDeviceCount;

                        // A full batch means more may remain, so another request is made. If the
                        // last real batch is exactly full, one extra request returns zero items
                        // and ends the loop.
                        totalConfigurationCompleted = downloadedDeviceAWIDeviceCount < DeviceAutomaticWeighingConfigurationBatchSize;

                        // An empty batch saves nothing and leaves the sequence number as it is.
                        // The loop still ends because 0 is below the batch size.
                        if (downloadedDeviceAWIDeviceCount != 0)
                        {
                            // Saved before the position is advanced. The tracking row in the
                            // database gets maxSequenceNumber inside the same transaction.
                            BulkSaveDeviceAutomaticWeighingConfigurationsInDB(bulkData, maxSequenceNumber, sequenceData, bulkFilePath);

                            // Shows this batch's count against the overall count, for example
                            // "50/120". OnProgress receives the running total instead.
                            var message = string.Format("{0} {1}/{2} {3}(s)",
                                                        TranslationDictionary.GetText("SYNC_DOWNLOADED"),
                                                        downloadedDeviceAWIDeviceCount,
                                                        count,
                                                        TranslationDictionary.GetText(SyncAWIDevice));

                            OnProgress(totalAWIDeviceCount, count, message);

                            // The next request for this pair starts from the highest sequence
                            // number the server reported for this batch.
                            sequenceData.SequenceNumber = maxSequenceNumber;
                        }
                    }

                }
                var completeMessage = string.Format("{0} {1}(s) {2}",
                                        totalAWIDeviceCount, TranslationDictionary.GetText(SyncAWIDevice), TranslationDictionary.GetText("SYNC_DOWNLOADED"));
                OnCompleted(completeMessage, false);
                Logger.Value.Info(correlationId + ": " + completeMessage);
            }
            catch (Exception ex)
            {
                var errorMessage = TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText(SyncAWIDevice) + "s";
                Logger.Value.Error(correlationId + ": " + errorMessage, ex);
                OnError(errorMessage, ex, true);
                throw;
            }
        }

        /// <summary>
        /// Record path: same loop as the bulk path, but batches arrive as objects and each one is
        /// saved individually.
        /// </summary>
        private void DownloadItems(int count)
        {
            try
            {
                var sequenceNumberData = GetSequenceNumberData();
                var totalAWIDeviceCount = 0;
                bool totalConfigurationCompleted = false;

                foreach (var sequenceData in sequenceNumberData)
                {
                    totalConfigurationCompleted = false;
                    while (!totalConfigurationCompleted)
                    {
                        var downloadedAWIDevices = GetDeviceAutomaticWeighingConfigurations(sequenceData);
                        var downloadedDeviceAWIDeviceCount = downloadedAWIDevices.Count;
                        totalAWIDeviceCount += downloadedDeviceAWIDeviceCount;

                        // Same end rule as the bulk path: fewer items than the batch size ends the
                        // pair.
                        totalConfigurationCompleted = downloadedDeviceAWIDeviceCount < DeviceAutomaticWeighingConfigurationBatchSize;

                        if (downloadedDeviceAWIDeviceCount != 0)
                        {
                            // Only called with a non-empty list, which the Max calls inside and
                            // below rely on, since Max throws on an empty sequence.
                            SaveDeviceAutomaticWeighingConfigurationsInDB(downloadedAWIDevices, sequenceData);

                            var message = string.Format("{0} {1}/{2} {3}(s)",
                                                        TranslationDictionary.GetText("SYNC_DOWNLOADED"),
                                                        downloadedDeviceAWIDeviceCount,
                                                        count,
                                                        TranslationDictionary.GetText(SyncAWIDevice));

                            OnProgress(totalAWIDeviceCount, count, message);

                            // The position advances to the highest SequenceNumber in the batch.
                            // For example, a batch with sequences 41 to 90 moves it to 90.
                            sequenceData.SequenceNumber = downloadedAWIDevices.Max(d => d.SequenceNumber);
                        }
                    }
                }
                var completeMessage = string.Format("{0} {1}(s) {2}",
                                        totalAWIDeviceCount, TranslationDictionary.GetText(SyncAWIDevice), TranslationDictionary.GetText("SYNC_DOWNLOADED"));
                OnCompleted(completeMessage, false);
                Logger.Value.Info(correlationId + ": " + completeMessage);
            }
            catch (Exception ex)
            {
                var errorMessage = TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText(SyncAWIDevice) + "s";
                Logger.Value.Error(correlationId + ": " + errorMessage, ex);
                OnError(errorMessage, ex, true);
                throw;
            }
        }

        /// <summary>
        /// Bulk mode requires two things: tracking must report that bulk load is allowed for this
        /// data type with "Device", and no changed local configurations may exist. If either fails,
        /// the record path is used.
        /// </summary>
        private bool CanBulkDownload()
        {
            if (Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetCanBulkLoad(AWIDeviceConfiguration, new List<string> { "Device" })))
                return !Current.Factory.CreateProxy<IDeviceAutomaticWeighingConfigurationProcess>().Call(x => x.GetChangedDeviceAutomaticWeighingConfigurationsExist());
            else
                return false;
        }

        public override void Start(int count)
        {
            // A fresh ID per run, so log lines from separate runs can be told apart.
            correlationId = Guid.NewGuid().ToString();

            var startMessage = string.Format("{0} {1} {2}(s)", TranslationDictionary.GetText("SYNC_DOWNLOADING"), count, TranslationDictionary.GetText(SyncAWIDevice));
            OnStarted(startMessage);
            Logger.Value.Info(correlationId + ": " + startMessage);

            // The choice is made once per run and applies to all pairs.
            if (CanBulkDownload())
                BulkDownloadItems(count);
            else
                DownloadItems(count);
        }

        /// <summary>
        /// Blocks on the async service call with GetAwaiter().GetResult(), so a failure surfaces as
        /// the original exception rather than an AggregateException. The request uses the pair's
        /// current sequence number.
        /// </summary>
        private (byte[] workOrderBulkData, int maxSequenceNumber, int downloadedWorkOrderCount)
                        GetDeviceAutomaticWeighingConfigurationBulkData(ServiceTerritoryProviderContract sequenceData, string correlationId)
        {
            var AutomaticWeighingConfigurationForBulkDownloadRequest = new GetAWIDeviceConfigurationsForBulkDownloadRequest()
            {
                BatchSize = DeviceAutomaticWeighingConfigurationBatchSize,
                ProviderNumber = sequenceData.ProviderNumber,
                SequenceNumber = sequenceData.SequenceNumber,
                Territory = sequenceData.Territory
            };

            return DeviceSyncService.Value.GetAWIDeviceConfigurationsForBulkDownloadAsync(AutomaticWeighingConfigurationForBulkDownloadRequest, correlationId).GetAwaiter().GetResult();
        }

        /// <summary>
        /// The pair is mapped through AutoMapper into the request's sequence data. The response's
        /// configuration list is returned as it is.
        /// </summary>
        private List<AutomaticWeighingConfiguration> GetDeviceAutomaticWeighingConfigurations(ServiceTerritoryProviderContract sequenceDataList)
        {
            var serviceProviderSequenceData = Mapper.Map<ServiceProviderSequenceData>(sequenceDataList);

            var AutomaticWeighingConfigurationDataRequest = new GetAWIDeviceConfigurationsForDownloadRequest()
            {
                BatchSize = DeviceAutomaticWeighingConfigurationBatchSize,
                SequenceNumberData = serviceProviderSequenceData
            };

            var AutomaticWeighingConfigurationDataResponse = DeviceSyncService.Value.GetAWIDeviceConfigurationForDownloadAsync(AutomaticWeighingConfigurationDataRequest, correlationId).GetAwaiter().GetResult();
            return AutomaticWeighingConfigurationDataResponse.DeviceAutomaticWeighingConfigurations;
        }

        /// <summary>
        /// The file write, bulk load and tracking update share one transaction, so a failure in any
        /// of them rolls back all of them. The file is removed in finally whether the save
        /// succeeded or not.
        /// </summary>
        private void BulkSaveDeviceAutomaticWeighingConfigurationsInDB
                            (byte[] bulkData, int maxSequenceNumber, ServiceTerritoryProviderContract sequenceData, string bulkFilePath)
        {
            var dataUpdateTrackingProcess = Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            var territoryProcess = Current.Factory.CreateProxy<ITerritoryProcess>();
            var transactionProcess = Current.Factory.CreateProxy<ITransactionProcess>();

            try
            {
                transactionProcess.Call(x => x.BeginTransaction());

                // Written inside the try, so a failed write also triggers the rollback.
                System.IO.File.WriteAllBytes(bulkFilePath, bulkData);
                Current.Factory.CreateProxy<IDeviceAutomaticWeighingConfigurationProcess>().Call(x => x.BulkLoadDeviceAutomaticWeighingConfigurationsFromFile(bulkFilePath));

                // Reuses the tracking row for this provider and territory if one exists. Otherwise
                // it initializes a new one, so each pair keeps a single row.
                var dataUpdateTrackingToUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool(AWIDeviceConfiguration, null)).FirstOrDefault(d => d.ServiceProviderId == sequenceData.ProviderNumber
                                                                                                                        && d.Territory?.ServiceTerritory == sequenceData.Territory)
                                                 ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());

                dataUpdateTrackingToUpdate.DataType = AWIDeviceConfiguration;
                // The territory entity is looked up again on every save, by name and provider.
                dataUpdateTrackingToUpdate.Territory = territoryProcess.Call(x => x.GetTerritoryByNameAndProviderId(sequenceData.Territory, sequenceData.ProviderNumber));
                dataUpdateTrackingToUpdate.ServiceProviderId = sequenceData.ProviderNumber;
                dataUpdateTrackingToUpdate.SequenceNumber = maxSequenceNumber;
                // Marks the row as filled by a bulk load; the record path sets this to false.
                dataUpdateTrackingToUpdate.BulkLoaded = true;

                dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(dataUpdateTrackingToUpdate, true));


                transactionProcess.Call(x => x.Commit());
            }
            catch (Exception)
            {
                // Rolls back, then rethrows so that BulkDownloadItems logs and reports the
                // failure.
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
            finally
            {
                try
                {
                    // A failed delete is only logged as a warning. It therefore neither fails a
                    // committed batch nor hides the exception that caused a rollback.
                    System.IO.File.Delete(bulkFilePath);
                }
                catch (Exception)
                {
                    Logger.Value.Warn(correlationId + ": " + TranslationDictionary.GetText("FILE_DELETE_FAIL") + " " + bulkFilePath);
                }
            }
        }

        /// <summary>
        /// Saves each configuration as a client contract, then updates the pair's tracking row.
        /// Everything happens in one transaction.
        /// </summary>
        private void SaveDeviceAutomaticWeighingConfigurationsInDB
                            (List<AutomaticWeighingConfiguration> downloadedDevices, ServiceTerritoryProviderContract sequenceData)
        {
            var transactionProcess = Current.Factory.CreateProxy<ITransactionProcess>();
            var automaticWeighingConfigurationProcess = Current.Factory.CreateProxy<IDeviceAutomaticWeighingConfigurationProcess>();
            var dataUpdateTrackingProcess = Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            var territoryProcess = Current.Factory.CreateProxy<ITerritoryProcess>();

            try
            {
                transactionProcess.Call(x => x.BeginTransaction());
                foreach (var dev in downloadedDevices)
                {
                    // The conveyor list is stored as compact JSON wrapped in an object with a
                    // single Configurations property. Nullable doubles are written through
                    // NullableDoubleConverter.
                    var clientDeviceAutomaticWeighingConfiguration =
                        new DeviceAutomaticWeighingConfigurationContract(
                                    dev.DeviceAutomaticWeighingConfigurationId,
                                    dev.DeviceId,
                                    JsonConvert.SerializeObject(new { Configurations = dev.Conveyors }, Formatting.None, new NullableDoubleConverter()),
                                    dev.AutomaticWeighingTypeCode,
                                    dev.NumberOfLanes,
                                    dev.WeighingConveyorsPerLanes,
                                    dev.AutomaticWeighingClassCode,
                                    dev.MassUnitOfMeasureCode,
                                    dev.SpeedLengthUnitOfMeasureCode,
                                    dev.SpeedTimeUnitOfMeasureCode,
                                    dev.LengthUnitOfMeasureCode,
                                    dev.ConfigurationName,
                                    false,
                                    (decimal)dev.LaneWidth,
                                    (decimal)dev.MaxBeltSpeed,
                                    dev.IsBidirectional);
                    automaticWeighingConfigurationProcess.Call(x => x.AddUpdateDeviceAutomaticWeighingConfigurationDownload(clientDeviceAutomaticWeighingConfiguration));
                }
                var dataUpdateTrackingToUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool(AWIDeviceConfiguration, null)).FirstOrDefault(d => d.ServiceProviderId == sequenceData.ProviderNumber
                                                                                                                        && d.Territory?.ServiceTerritory == sequenceData.Territory)
                         ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());

                dataUpdateTrackingToUpdate.DataType = AWIDeviceConfiguration;
                dataUpdateTrackingToUpdate.Territory = territoryProcess.Call(x => x.GetTerritoryByNameAndProviderId(sequenceData.Territory, sequenceData.ProviderNumber));
                dataUpdateTrackingToUpdate.ServiceProviderId = sequenceData.ProviderNumber;
                // The stored position matches what DownloadItems moves to in memory, so the next
                // run resumes at the same point.
                dataUpdateTrackingToUpdate.SequenceNumber = downloadedDevices.Max(d => d.SequenceNumber);
                dataUpdateTrackingToUpdate.BulkLoaded = false;

                dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(dataUpdateTrackingToUpdate, true));

                transactionProcess.Call(x => x.Commit());
            }
            catch (Exception)
            {
                // Rolls back every configuration added in this batch, then rethrows to
                // DownloadItems.
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
