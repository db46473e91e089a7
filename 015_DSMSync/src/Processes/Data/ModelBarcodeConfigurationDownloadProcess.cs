/*
 * Downloads barcode configurations for the local barcode models from the server in batches,
 * resuming after the last stored sequence number. Start reads that number, then calls Get
 * repeatedly. Get fetches one batch and hands it to SaveModelBarcodeConfigurations, which stores
 * the batch and its highest sequence number in one transaction and passes that number back by
 * reference for the next request. The loop stops on an empty or short batch, a lost connection, or
 * when there are no barcode models. The result is reported through OnCompleted or OnError.
 */
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DSMSync.Processes.Data
{
    internal class ModelBarcodeConfigurationDownloadProcess : DataProcessBase
    {
        #region Constants

        private const string SYNC_MESSAGE_TEXT = "SYNC_MODELBARCODECONFIGURATION";

        #endregion

        #region Constructors

        public ModelBarcodeConfigurationDownloadProcess()
            : base(ServiceLifeStyle.NoCache)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the sequence number written by the last committed batch, or 0 when no tracking
        /// record exists yet, so a first run requests from sequence 0.
        /// </summary>
        private static int GetSequenceNumberData()
        {
            IDataUpdateTracking lastSequenceUpdate = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool(typeof(ModelBarcodeConfiguration).Name, null)).FirstOrDefault();
            if (lastSequenceUpdate != null)
            {
                return lastSequenceUpdate.SequenceNumber;
            }

            return 0;
        }

        #endregion

        #region ISync Members

        public override string MessageKey
        {
            get { return TranslationDictionary.GetText(SYNC_MESSAGE_TEXT) + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ModelBarcodeConfigurationDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get { return new List<ProcessTypes> { ProcessTypes.ModelDownload, ProcessTypes.BarcodeInstrumentTypeDownload, ProcessTypes.DeleteData }; }
        }

        public override void Start(int count)
        {
            // A zero count reports completion with false and returns before any service client is
            // created.
            if (count == 0)
            {
                this.OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText(SYNC_MESSAGE_TEXT) + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            this.OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count.ToString() + " " + TranslationDictionary.GetText(SYNC_MESSAGE_TEXT) + "(s)");

            int progress = 0;

            // Starts at 1 only so the loop condition lets the first request through.
            int received = 1;

            int batchSize = BatchDownloadSize;

            var service = this.InitializeServiceClient<IModelBarcodeConfigurationService>();

            try
            {
                // These are the distinct ids of local models of type "Barcode", and every batch
                // request sends them. If the list is empty the loop never runs, and the process
                // still completes, reporting 0 downloaded.
                var modelIdList = DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelProcess>().Call(x => x.GetModelsByModelType("Barcode")).Select(m => m.EntityId.Id).Distinct().ToList();

                int sequenceNumber = GetSequenceNumberData();

                // count does not change inside the loop, so its test only matters on entry.
                while (received > 0 && count > 0 && !ServiceAccess.ConnectionLost && modelIdList.Count > 0)
                {
                    received = this.Get(progress, count, batchSize, ref sequenceNumber, modelIdList, service);

                    progress += received;

                    // A batch shorter than batchSize ends the loop without another request. For
                    // example, with count 250 and batchSize 100, batches of 100, 100 and 50 leave
                    // progress at 250 and stop after the third.
                    if (received < batchSize)
                    {
                        break;
                    }
                }

                // A lost connection also stops the loop. Batches already committed stay saved, but
                // the run is reported as an error.
                if (ServiceAccess.ConnectionLost)
                {
                    this.OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                }
                else
                {
                    this.OnCompleted(progress.ToString() + " " + TranslationDictionary.GetText(SYNC_MESSAGE_TEXT) + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                }
            }
            catch (Exception ex)
            {
                this.OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText(SYNC_MESSAGE_TEXT) + "s", ex, true);
                throw;
            }
        }

        /// <summary>
        /// Fetches, saves and reports one batch and returns its size. progress is a copy, so adding
        /// to it here only changes the message: with progress 100 and a batch of 100 it reports
        /// 200/total, and Start adds the returned 100 itself.
        /// </summary>
        private int Get(int progress, int totalCount, int batchSize, ref int sequenceNumber, IEnumerable<long> modelIdList, IModelBarcodeConfigurationService service)
        {
            var modelBarcodeConfigurations = service.GetBatchModelBarcodeConfigurationData(sequenceNumber, batchSize, modelIdList.ToArray());

            // An empty batch returns 0 without opening a transaction, so the stored sequence
            // number stays as it was.
            if (!modelBarcodeConfigurations.Any())
            {
                return modelBarcodeConfigurations.Count();
            }

            this.SaveModelBarcodeConfigurations(modelBarcodeConfigurations, ref sequenceNumber);

            progress += modelBarcodeConfigurations.Count();

            this.OnProgress(progress, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + progress.ToString() + "/" + totalCount.ToString() + " " + TranslationDictionary.GetText(SYNC_MESSAGE_TEXT) + "(s)");

            return modelBarcodeConfigurations.Count();
        }

        /// <summary>
        /// Any exception rolls back both the configuration writes and the tracking update and is
        /// then rethrown, so the stored sequence number does not move past data that was not saved.
        /// </summary>
        private void SaveModelBarcodeConfigurations(IEnumerable<ModelBarcodeConfiguration> modelBarcodeConfigurations, ref int sequenceNumber)
        {
            var transactionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var modelBarcodeConfigurationProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelBarcodeConfigurationProcess>();
            var dataUpdateTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                int tempSequenceNumber = 0;

                transactionProcess.Call(x => x.BeginTransaction());

                foreach (ModelBarcodeConfiguration modelBarcodeConfigurationEntity in modelBarcodeConfigurations)
                {
                    var modelBarcodeConfigurationContract = new ModelBarcodeConfigurationContract
                    {
                        ServerId = modelBarcodeConfigurationEntity.ServerId.Value,
                        ModelServerId = modelBarcodeConfigurationEntity.ModelId,
                        Name = modelBarcodeConfigurationEntity.Name,
                        BarcodeInstrumentType = modelBarcodeConfigurationEntity.BarcodeInstrumentType,
                        CustomConfiguration = false
                    };

                    modelBarcodeConfigurationProcess.Call(x => x.AddUpdateModelBarcodeConfigurationDownload(modelBarcodeConfigurationContract));

                    // Keeps the highest sequence number whatever the order, so 41, 45, 43 gives
                    // 45.
                    if (tempSequenceNumber < (int)modelBarcodeConfigurationEntity.SequenceNumber)
                    {
                        tempSequenceNumber = (int)modelBarcodeConfigurationEntity.SequenceNumber;
                    }
                }

                // Looks up the same tracking record that GetSequenceNumberData reads, and creates
                // one when none exists.
                var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool(typeof(ModelBarcodeConfiguration).Name, null)).FirstOrDefault() ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());

                lastSequenceUpdate.DataType = typeof(ModelBarcodeConfiguration).Name;
                lastSequenceUpdate.SequenceNumber = tempSequenceNumber;

                dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                transactionProcess.Call(x => x.Commit());

                sequenceNumber = tempSequenceNumber;
            }
            catch (Exception)
            {
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }

        #endregion
    }
}
