/*
 * Downloads dimensioning configurations for the local dimensioning models from the server in
 * batches, resuming after the last stored sequence number. Start reads that number and calls Get
 * until a batch comes back empty or short, or the connection is lost. Get fetches one batch and
 * passes it to SaveModelDimensioningConfigurations, which converts each item into a local contract
 * and stores it. It also stores the batch's highest sequence number in the same transaction and
 * passes that number back by reference for the next request. Progress, completion and errors are
 * reported through OnStarted, OnProgress, OnCompleted and OnError.
 */
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data.Translations;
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
    internal class ModelDimensioningConfigurationDownloadProcess : DataProcessBase
    {
        #region Constructors

        public ModelDimensioningConfigurationDownloadProcess()
            : base(ServiceLifeStyle.NoCache)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the sequence number of the last committed batch for this data type, or 0 when
        /// nothing has been tracked yet.
        /// </summary>
        private static int GetSequenceNumberData()
        {
            IDataUpdateTracking lastSequenceUpdate = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool(typeof(ModelDimensioningConfiguration).Name, null)).FirstOrDefault();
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
            get { return TranslationDictionary.GetText("SYNC_MODELDIMENSIONINGCONFIGURATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ModelDimensioningConfigurationDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get { return new List<ProcessTypes> { ProcessTypes.ModelDownload, ProcessTypes.InstrumentTypeDownload, ProcessTypes.DeleteData }; }
        }

        public override void Start(int count)
        {
            // Zero reports completion with false and returns before any service client or server
            // request.
            if (count == 0)
            {
                this.OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_MODELDIMENSIONINGCONFIGURATION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            this.OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count.ToString() + " " + TranslationDictionary.GetText("SYNC_MODELDIMENSIONINGCONFIGURATION") + "(s)");

            int progress = 0;
            // totalCount is not changed in the loop, so its test in the loop condition only
            // matters on entry. It also serves as the denominator in progress messages.
            int totalCount = count;
            // Set to 1 so the first iteration always runs.
            int received = 1;

            int batchSize = BatchDownloadSize;

            var service = this.InitializeServiceClient<IModelDimensioningConfigurationService>();

            try
            {
                // Distinct ids of local models of type "Dimensioning", sent with each batch
                // request.
                var modelIdList = DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelProcess>().Call(x => x.GetModelsByModelType("Dimensioning")).Select(m => m.EntityId.Id).Distinct().ToList();

                int sequenceNumber = GetSequenceNumberData();

                // There is no check for an empty model list here, so the first request is made
                // even when modelIdList has no ids. sequenceNumber advances through Get's ref
                // parameter after each committed batch.
                while (received > 0 && totalCount > 0 && !ServiceAccess.ConnectionLost)
                {
                    received = this.Get(progress, totalCount, batchSize, ref sequenceNumber, modelIdList, service);

                    progress += received;

                    // A short batch ends the loop. For example, with totalCount 130 and batchSize
                    // 50, batches of 50, 50 and 30 give progress 130 and no fourth request.
                    if (received < batchSize)
                    {
                        break;
                    }
                }

                // Checked after the loop because a lost connection stops it early. Earlier batches
                // remain committed, but the run ends with OnError instead of OnCompleted.
                if (ServiceAccess.ConnectionLost)
                {
                    this.OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                }
                else
                {
                    this.OnCompleted(progress.ToString() + " " + TranslationDictionary.GetText("SYNC_MODELDIMENSIONINGCONFIGURATION") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                }
            }
            catch (Exception ex)
            {
                // After reporting, the exception is rethrown so the caller still sees it.
                this.OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_MODELDIMENSIONINGCONFIGURATION") + "s", ex, true);
                throw;
            }
        }

        /// <summary>
        /// Returns the number of items in the batch. The progress parameter is a local copy, so
        /// adding to it only shapes the message; Start adds the returned count itself.
        /// </summary>
        private int Get(int progress, int totalCount, int batchSize, ref int sequenceNumber, IEnumerable<long> modelIdList, IModelDimensioningConfigurationService service)
        {
            var modelDimensioningConfigurations = service.GetBatchModelDimensioningConfigurationData(sequenceNumber, batchSize, modelIdList.ToArray());

            // Nothing is saved for an empty batch, so the tracking record keeps its previous
            // number.
            if (!modelDimensioningConfigurations.Any())
            {
                return modelDimensioningConfigurations.Count();
            }

            this.SaveModelDimensioningConfigurations(modelDimensioningConfigurations, ref sequenceNumber);

            // For example, progress 50 plus a batch of 50 gives a message of 100/totalCount.
            progress += modelDimensioningConfigurations.Count();

            this.OnProgress(progress, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + progress.ToString() + "/" + totalCount.ToString() + " " + TranslationDictionary.GetText("SYNC_MODELDIMENSIONINGCONFIGURATION") + "(s)");

            return modelDimensioningConfigurations.Count();
        }

        /// <summary>
        /// Opens one transaction for the whole batch and the tracking update. If any step fails,
        /// the transaction is rolled back and the exception is rethrown, so the stored sequence
        /// number never covers configurations that were not written.
        /// </summary>
        private void SaveModelDimensioningConfigurations(IEnumerable<ModelDimensioningConfiguration> modelDimensioningConfigurations, ref int sequenceNumber)
        {
            var transactionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var modelDimensioningConfigurationProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelDimensioningConfigurationProcess>();
            var dataUpdateTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                int tempSequenceNumber = 0;

                transactionProcess.Call(x => x.BeginTransaction());

                foreach (ModelDimensioningConfiguration modelDimensioningConfigurationEntity in modelDimensioningConfigurations)
                {
                    // The size, readability and tolerance values go through FromServiceEntity
                    // before they are passed to the local contract.
                    var modelDimensioningConfigurationContract = new ModelDimensioningConfigurationContract(
                        modelDimensioningConfigurationEntity.ServerId.Value,
                        modelDimensioningConfigurationEntity.ModelId,
                        modelDimensioningConfigurationEntity.ConveyorSpeedUnitOfMeasure,
                        modelDimensioningConfigurationEntity.DimensionerType,
                        modelDimensioningConfigurationEntity.MaxConveyorSpeed,
                        modelDimensioningConfigurationEntity.MaxObjectSize.FromServiceEntity(),
                        modelDimensioningConfigurationEntity.MinObjectSize.FromServiceEntity(),
                        modelDimensioningConfigurationEntity.Name,
                        modelDimensioningConfigurationEntity.Readability.FromServiceEntity(),
                        modelDimensioningConfigurationEntity.Tolerance.FromServiceEntity(),
                        modelDimensioningConfigurationEntity.UnitOfMeasure,
                        false,
                        modelDimensioningConfigurationEntity.ApprovalNumber);

                    modelDimensioningConfigurationProcess.Call(x => x.AddUpdateModelDimensioningConfigurationDownload(modelDimensioningConfigurationContract));

                    // Keeps the largest sequence number in the batch regardless of order. For
                    // example, 12, 17, 15 gives 17.
                    if (tempSequenceNumber < (int)modelDimensioningConfigurationEntity.SequenceNumber)
                    {
                        tempSequenceNumber = (int)modelDimensioningConfigurationEntity.SequenceNumber;
                    }
                }

                // Reads the record that GetSequenceNumberData also reads, or initializes a new
                // one. DataType is then set so a new record carries the type name used for that
                // lookup.
                var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool(typeof(ModelDimensioningConfiguration).Name, null)).FirstOrDefault() ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());

                lastSequenceUpdate.DataType = typeof(ModelDimensioningConfiguration).Name;
                lastSequenceUpdate.SequenceNumber = tempSequenceNumber;

                dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                transactionProcess.Call(x => x.Commit());

                // Assigned only after Commit, so after a failure the caller's value still points
                // at the last committed batch.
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
