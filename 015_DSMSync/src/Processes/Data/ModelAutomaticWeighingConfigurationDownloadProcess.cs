/*
 * Downloads model automatic weighing configurations from the device sync service into the local
 * database, in batches, until a batch comes back smaller than the configured batch size. Start
 * picks one of two paths. The bulk path stores each batch as a CSV file and loads it from disk.
 * The per-record path maps each record to a client contract and saves it one at a time. Both paths
 * read the last stored sequence number from the DataUpdateTracking record before each batch. Each
 * batch is saved in its own transaction, and that transaction also moves the tracking record
 * forward, so the next request resumes after the data already saved.
 */
using BELDAVIK.Core;
using BELDAVIK.EVNOVIK;
using DSMApplication.Service;
using DSMServiceDocuments;
using DSMUtilities;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Device.SyncService;
using VALTEMEX.Device.SyncService.Models;
using VALTEMEX.Service.Proxy;
using Newtonsoft.Json;
using NHibernate;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TranslationDictionary = BELDAVIK.WPF.Core.Common.TranslationDictionary;
using static DSMSync.Processes.Data.DataProcessBase;

namespace DSMSync.Processes.Data
{
    /// <summary>
    /// Reports started, progress, completed and error events through the base class. The
    /// correlationId set in Start tags every log line and every sync service request made during
    /// one run.
    /// </summary>
    internal class ModelAutomaticWeighingConfigurationDownloadProcess : DataProcessBase
    {
        private const string BulkFileName = "ModelAutomaticWeighingConfiguration.csv";
        private string correlationId; //used to trace download attempts if re-tried multiple times
        /// <summary>
        /// Translation key for the entity's display name, used in every user-facing message built
        /// here.
        /// </summary>
        private const string SyncAWIModel = "SYNC_MODELAUTOMATICWEIGHINGCONFIGURATION";

        //DataUpdateTracking type constants
        private const string AWIModelConfiguration = "ModelAutomaticWeighingConfiguration";

        //Device sync service
        private Lazy<IDeviceSyncService> DeviceSyncService;
        //Data Read Configuration
        private int ModelAutomaticWeighingConfigurationBatchSize { get; }

        //Bulk folder path
        private string BulkFolderPath { get; }

        /// <summary>
        /// Stores the batch size and the folder for the temporary bulk file. The sync service is
        /// only resolved from the service locator the first time a batch is requested, not when the
        /// process is built.
        /// </summary>
        public ModelAutomaticWeighingConfigurationDownloadProcess(int batchSize, string bulkFolderPath)
        {
            ModelAutomaticWeighingConfigurationBatchSize = batchSize;
            BulkFolderPath = bulkFolderPath;
            DeviceSyncService = new Lazy<IDeviceSyncService>(() => Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IDeviceSyncService>());
        }

        /// <summary>
        /// Returns 0 when no tracking record exists for this data type, so the first download asks
        /// for data from sequence 0. Otherwise it returns the stored sequence number of the first
        /// record found.
        /// </summary>
        private int GetSequenceNumberData()
        {
            //Get sequence number from DataUpdateTracking
            var dataTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            // The null argument asks for the tracking record that is not tied to any service tool.
            // Both save methods read the record with the same arguments.
            var modelDataTrackingResults = dataTrackingProcess.Call(x => x.GetByTypeAndServiceTool(AWIModelConfiguration, null));
            var modelDataTracking = modelDataTrackingResults?.FirstOrDefault();
            return modelDataTracking == null ? 0 : modelDataTracking.SequenceNumber;
        }

        /// <summary>
        /// Joins the translated entity name and the translated word for download with a single
        /// space.
        /// </summary>
        public override string MessageKey => TranslationDictionary.GetText(SyncAWIModel) + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");

        public override ProcessTypes ProcessType => ProcessTypes.ModelAutomaticWeighingConfigurationDownload;

        /// <summary>
        /// The list is built anew on each read. These process types are declared as dependencies of
        /// this download.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>
        {
            ProcessTypes.ModelDownload,
            ProcessTypes.InstrumentTypeDownload,
            ProcessTypes.DeleteData,
            ProcessTypes.ModelAutomaticWeighingConfigurationUpload
        };

        /// <summary>
        /// Bulk loading is chosen only when both checks pass. The tracking process must allow bulk
        /// load for this type, given a dependency list holding "Model". No changed configurations
        /// must exist locally. If the first check fails, the second proxy is not created or called,
        /// because &amp;&amp; short-circuits.
        /// </summary>
        private bool CanBulkDownload()
        {
            var dataTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            return
                dataTrackingProcess.Call(za => za.GetCanBulkLoad(AWIModelConfiguration, new List<string>
                {
                    "Model"
                }))
                && (!DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelAutomaticWeighingConfigurationProcess>().Call(za=>za.GetChangedModelAutomaticWeighingConfigurationsExist()));
        }

        /// <summary>
        /// The count argument is only used in progress messages; the number of records actually
        /// fetched is decided by the server replies. The loop flag is set once a batch returns
        /// fewer than ModelAutomaticWeighingConfigurationBatchSize records. With batch size 100,
        /// replies of 100 and then 40 make two passes and report 140 in total.
        /// </summary>
        private void DownloadItems(int count)
        {
            int totaldownloaded = 0;
            bool moreModelAutomaticWeighingConfigurations = false;

            try
            {
                // A new sequence number is read on every pass. Each saved batch has moved the
                // tracking record forward, so the next request starts after it.
                while (!moreModelAutomaticWeighingConfigurations)
                {
                    //Get the sequence number to fetch data in this batch
                    int sequenceNumber = GetSequenceNumberData();

                    //Get configurations from sync service
                    var downloadedModelAutomaticWeighingConfigurations = GetModelAutomaticWeighingConfigurations(sequenceNumber);
                    int removecount = downloadedModelAutomaticWeighingConfigurations.Count;
                    totaldownloaded = totaldownloaded + removecount;
                    //check if there are still data for download in this batch size
                    moreModelAutomaticWeighingConfigurations = removecount < this.ModelAutomaticWeighingConfigurationBatchSize;

                    // An empty batch ends the loop without saving. This also keeps
                    // SaveModelAutomaticWeighingConfigurationsInDB from taking Max over an empty
                    // list.
                    if (removecount > 0)
                    {
                        //save in DB
                        this.SaveModelAutomaticWeighingConfigurationsInDB(downloadedModelAutomaticWeighingConfigurations);

                        //send progress
                        string progressMessage = $"{TranslationDictionary.GetText("SYNC_DOWNLOADED")} {removecount}/{count} {TranslationDictionary.GetText(SyncAWIModel)}(s)";
                        // The event gets the running total, while the message text shows only this
                        // batch's size against count.
                        OnProgress(totaldownloaded, count, progressMessage);
                    }
                }
                string completedMessage = $"{totaldownloaded} {TranslationDictionary.GetText(SyncAWIModel)}(s) {TranslationDictionary.GetText("SYNC_DOWNLOADED")}";
                OnCompleted(completedMessage);
                Logger.Info($"{this.correlationId}: {completedMessage}");
            }
            catch (Exception ex)
            {
                // Any failure in a fetch or a save is logged with the correlationId and raised
                // through OnError, then rethrown to the caller. Batches committed before the
                // failure stay saved.
                string completedMessage = $"{TranslationDictionary.GetText("SYNC_ERROR")} {TranslationDictionary.GetText("SYNC_DOWNLOADING")} {TranslationDictionary.GetText(SyncAWIModel)}s";
                Logger.Error($"{this.correlationId}: {completedMessage}", ex);
                OnError(completedMessage, ex);
                throw;
            }
        }

        /// <summary>
        /// Follows the same loop as DownloadItems, but the server returns an opaque byte payload
        /// together with its row count and highest sequence number. Each batch reuses the same file
        /// path inside BulkFolderPath.
        /// </summary>
        private void BulkDownloadItems(int count)
        {
            string bulkDataFilePath = Path.Combine(this.BulkFolderPath, BulkFileName);
            int totaldownloaded = 0;
            bool moreConsignments = false;

            try
            {
                // Stops after the first batch whose returned count is below the batch size. For
                // example, with batch size 500, replies of 500, 500 and then 12 give three saves
                // and a total of 1012.
                while (!moreConsignments)
                {
                    //Get the sequence number to fetch data in this batch
                    int sequenceNumber = GetSequenceNumberData();

                    //Get configurations from sync service
                    var (bulkData, maxSequenceNumber, returnedcount) = GetModelAutomaticWeighingConfigurationBulkData(sequenceNumber);
                    // The total comes from the count the server reports, not from inspecting
                    // bulkData.
                    totaldownloaded = totaldownloaded + returnedcount;
                    //check if there are still data for download in this batch size
                    moreConsignments = returnedcount < this.ModelAutomaticWeighingConfigurationBatchSize;

                    // A zero count skips writing the file and updating tracking, so the sequence
                    // number stays where it was.
                    if (returnedcount > 0)
                    {
                        //save in DB
                        this.BulkSaveModelAutomaticWeighingConfigurationsInDB(bulkData, maxSequenceNumber, bulkDataFilePath);

                        //send progress
                        string progressMessage = $"{TranslationDictionary.GetText("SYNC_DOWNLOADED")} {returnedcount}/{count} {TranslationDictionary.GetText(SyncAWIModel)}(s)";
                        OnProgress(totaldownloaded, count, progressMessage);
                    }
                }
                string completedMessage = $"{totaldownloaded} {TranslationDictionary.GetText(SyncAWIModel)}(s) {TranslationDictionary.GetText("SYNC_DOWNLOADED")}";
                OnCompleted(completedMessage);
                Logger.Info($"{this.correlationId}: {completedMessage}");
            }
            catch (Exception ex)
            {
                string completedMessage = $"{TranslationDictionary.GetText("SYNC_ERROR")} {TranslationDictionary.GetText("SYNC_DOWNLOADING")} {TranslationDictionary.GetText(SyncAWIModel)}s";
                Logger.Error($"{this.correlationId}: {completedMessage}", ex);
                OnError(completedMessage, ex);
                throw;
            }
        }

        /// <summary>
        /// A new correlationId is created for each call, so retries of the same download can be
        /// told apart in the logs. It must be set here, before either download path runs, because
        /// both paths pass it to the sync service and log with it.
        /// </summary>
        public override void Start(int count)
        {
            this.correlationId = Guid.NewGuid().ToString();
            string startingMessage = $"{TranslationDictionary.GetText("SYNC_DOWNLOADING")} {count} {TranslationDictionary.GetText(SyncAWIModel)}(s)";
            OnStarted(startingMessage);
            Logger.Info($"{correlationId}: {startingMessage}");

            //check download method
            if (this.CanBulkDownload())
            {
                // The choice between the two paths is made once per run and does not change
                // between batches.
                this.BulkDownloadItems(count);
            }
            else
            {
                this.DownloadItems(count);
            }
        }

        /// <summary>
        /// Blocks the calling thread until the async service call finishes. Any service exception
        /// is thrown here and handled by the caller's catch block.
        /// </summary>
        private List<AutomaticWeighingConfiguration> GetModelAutomaticWeighingConfigurations(int sequenceNumber)
        {
            var downloadRequest = new GetAWIModelConfigurationsForDownloadRequest()
            {
                BatchSize = ModelAutomaticWeighingConfigurationBatchSize,
                SequenceNumber = sequenceNumber
            };

            // Accessing Value resolves the service on the first call; later calls reuse the same
            // instance.
            var result = DeviceSyncService.Value
                .GetAWIModelConfigurationForDownloadAsync(downloadRequest, correlationId)
                .GetAwaiter()
                .GetResult();
            return result.ModelAutomaticWeighingConfigurations;
        }

        /// <summary>
        /// Returns the service's tuple as it stands: the CSV bytes, the highest sequence number in
        /// them and the number of rows.
        /// </summary>
        private (byte[] bulkData, int maxSequenceNumber, int sizeReturned) GetModelAutomaticWeighingConfigurationBulkData(int sequenceNumber)
        {
            var bulkConsiginmentRequest = new GetAWIModelConfigurationsForBulkDownloadRequest()
            {
                SequenceNumber = sequenceNumber,
                BatchSize = ModelAutomaticWeighingConfigurationBatchSize
            };

            return DeviceSyncService.Value
                .GetAWIModelConfigurationsForBulkDownloadAsync(bulkConsiginmentRequest, correlationId)
                .GetAwaiter()
                .GetResult();
        }

        /// <summary>
        /// Writing the file, loading it, updating tracking and committing all happen after
        /// BeginTransaction. If any of these steps throws, including the file write, the
        /// transaction is rolled back before the exception is rethrown.
        /// </summary>
        private void BulkSaveModelAutomaticWeighingConfigurationsInDB(byte[] bulkData, int maxSequenceNumber, string bulkFilePath)
        {
            //Instantiate processes
            var dataUpdateTrackingProcessProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            var territoryProcessProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITerritoryProcess>();
            var transactionProcessProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            
            try
            {
                //Begin transaction
                transactionProcessProxy.Call(x =>
                {
                    x.BeginTransaction();
                });

                //Save csv in temp folder
                System.IO.File.WriteAllBytes(bulkFilePath, bulkData);

                //Insert or update in DB
                DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelAutomaticWeighingConfigurationProcess>().Call(x =>
                {
                    x.BulkLoadModelAutomaticWeighingConfigurationsFromFile(bulkFilePath);
                });

                //Save update in DataUpdateTracking
                var modelDataTrackingResults = dataUpdateTrackingProcessProxy.Call(x => x.GetByTypeAndServiceTool(AWIModelConfiguration, null));
                // If no tracking record exists yet, a new one is initialised and then filled in
                // below, so the first batch creates the record.
                var dataUpdateTrackingToUpdate = modelDataTrackingResults?.FirstOrDefault() ?? dataUpdateTrackingProcessProxy.Call(x => x.InitializeDataUpdateTracking());
                dataUpdateTrackingToUpdate.DataType = AWIModelConfiguration;
                dataUpdateTrackingToUpdate.SequenceNumber = maxSequenceNumber;
                // The sequence number comes from the service's reported maximum rather than from
                // parsed rows. BulkLoaded is set to true so the record shows how this data
                // arrived.
                dataUpdateTrackingToUpdate.BulkLoaded = true;
                dataUpdateTrackingProcessProxy.Call(x => x.SaveDataUpdateTracking(dataUpdateTrackingToUpdate));

                //Commit transaction
                transactionProcessProxy.Call(x =>
                {
                    x.Commit();
                });
            }
            catch (Exception)
            {
                // The rollback is itself a proxy call; if it throws, that exception replaces the
                // original one.
                transactionProcessProxy.Call(x =>
                {
                    x.Rollback();
                });
                throw;
            }
            finally
            {
                //Delete csv after operation
                try
                {
                    // The file is removed whether the load succeeded or failed. A failed delete is
                    // only logged as a warning, so it neither hides the original exception nor
                    // stops the next batch from overwriting the file.
                    System.IO.File.Delete(bulkFilePath);
                }
                catch (Exception)
                {
                    Logger.Warn($"{correlationId}: {TranslationDictionary.GetText("FILE_DELETE_FAIL")} {bulkFilePath}");
                }
            }
        }

        /// <summary>
        /// Expects a non-empty list. All records and the tracking update are committed together or
        /// rolled back together.
        /// </summary>
        private void SaveModelAutomaticWeighingConfigurationsInDB(List<AutomaticWeighingConfiguration> downloadedModels)
        {
            // Configure the respective providers
            var transactionProcessProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var modelAutomaticWeighingConfigurationProcessProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelAutomaticWeighingConfigurationProcess>();
            var dataUpdateTrackingProcessProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                //Begin transaction
                transactionProcessProxy.Call(x =>
                {
                    x.BeginTransaction();
                });

                //Save in DB
                foreach (var downloadedModelAutomaticWeighingConfiguration in downloadedModels)
                {
                    // The Conveyors collection is stored as JSON with a single Conveyors property,
                    // so [a, b] becomes {"Conveyors":[a,b]}. LaneWidth and MaxBeltSpeed are cast
                    // to decimal for the contract.
                    ModelAutomaticWeighingConfigurationContract clientModelAutomaticWeighingConfiguration =
                        new ModelAutomaticWeighingConfigurationContract(
                            downloadedModelAutomaticWeighingConfiguration.ModelAutomaticWeighingConfigurationId,
                            downloadedModelAutomaticWeighingConfiguration.ModelId,
                            downloadedModelAutomaticWeighingConfiguration.ConfigurationName,
                            downloadedModelAutomaticWeighingConfiguration.AutomaticWeighingTypeCode,
                            downloadedModelAutomaticWeighingConfiguration.NumberOfLanes,
                            downloadedModelAutomaticWeighingConfiguration.WeighingConveyorsPerLanes,
                            downloadedModelAutomaticWeighingConfiguration.AutomaticWeighingClassCode,
                            downloadedModelAutomaticWeighingConfiguration.MassUnitOfMeasureCode,
                            downloadedModelAutomaticWeighingConfiguration.SpeedLengthUnitOfMeasureCode,
                            downloadedModelAutomaticWeighingConfiguration.SpeedTimeUnitOfMeasureCode,
                            downloadedModelAutomaticWeighingConfiguration.LengthUnitOfMeasureCode,
                            false,
                            JsonConvert.SerializeObject(new { Conveyors = downloadedModelAutomaticWeighingConfiguration.Conveyors }),
                            (decimal)downloadedModelAutomaticWeighingConfiguration.LaneWidth,
                            (decimal)downloadedModelAutomaticWeighingConfiguration.MaxBeltSpeed,
                            downloadedModelAutomaticWeighingConfiguration.IsBidirectional);
                    // Each record goes through its own proxy call, but all of them run inside the
                    // transaction opened above.
                    modelAutomaticWeighingConfigurationProcessProxy.Call(x =>
                    {
                        x.AddUpdateModelAutomaticWeighingConfigurationDownload(clientModelAutomaticWeighingConfiguration);
                    });
                }
                //Save update in DataUpdateTracking
                var modelDataTrackingResults = dataUpdateTrackingProcessProxy.Call(x => x.GetByTypeAndServiceTool(AWIModelConfiguration, null));
                var dataUpdateTrackingToUpdate = modelDataTrackingResults?.FirstOrDefault() ?? dataUpdateTrackingProcessProxy.Call(x => x.InitializeDataUpdateTracking());
                dataUpdateTrackingToUpdate.DataType = AWIModelConfiguration;
                // Takes the highest SequenceNumber in the batch, whatever order the records arrive
                // in. For a batch with sequences 7, 12 and 9, tracking stores 12, and the next
                // request starts from 12.
                dataUpdateTrackingToUpdate.SequenceNumber = downloadedModels.Max(d => d.SequenceNumber);
                // Marks this record as written by the per-record path, in contrast to BulkLoaded =
                // true on the bulk path.
                dataUpdateTrackingToUpdate.BulkLoaded = false;
                dataUpdateTrackingProcessProxy.Call(x => x.SaveDataUpdateTracking(dataUpdateTrackingToUpdate));

                //Commit transaction
                transactionProcessProxy.Call(x =>
                {
                    x.Commit();
                });
            }
            catch (Exception)
            {
                // The rethrow sends the exception up to DownloadItems, which logs it, raises
                // OnError and throws again.
                transactionProcessProxy.Call(x =>
                {
                    x.Rollback();
                });
                throw;
            }
        }
    }
}
