/*
 * Downloads model type localizations from the sync service in batches and applies them to the
 * client database, after the language download it depends on. Start resumes from the sequence
 * number in the "ModelTypeLocalization" tracking entry. It calls Get until a batch comes back
 * smaller than BatchDownloadSize or the connection is lost. Get fetches one batch, passes it to
 * SaveModelTypeLocalizations, then moves the shared sequence number to the batch's highest value.
 * Each batch is saved in one transaction: deleted entries are removed, the others are added or
 * updated, and the tracking entry is rewritten.
 */
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;

namespace DSMSync.Processes.Data
{
    class ModelTypeLocalizationDownloadProcess : DataProcessBase
    {
        #region Constructor
        public ModelTypeLocalizationDownloadProcess() : base(DSMApplication.Service.Utilities.ServiceLifeStyle.NoCache)
        {
        }
        #endregion

        #region Process Overrides
        public override string MessageKey => TranslationDictionary.GetText("SYNC_MODELTYPELOCALIZATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");
        public override ProcessTypes ProcessType => ProcessTypes.ModelTypeLocalizationDownload;
        /// <summary>
        /// Names LanguageDownload as the only process this one depends on.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes> { ProcessTypes.LanguageDownload };        
        #endregion

        #region Start Method
        /// <summary>
        /// UpdatedDatabase is cleared first so that a run with nothing to download reports no
        /// change. It is set once there is work, before any record is saved, so it stays true even
        /// if the download then fails.
        /// </summary>
        public override void Start(int count)
        {
            // Reset flag
            UpdatedDatabase = false;

            // Check to see if we have any database updates to process
            if (count == 0)
            {
                OnCompleted($"{TranslationDictionary.GetText("SYNC_NO")} {TranslationDictionary.GetText("SYNC_MODELTYPELOCALIZATION")}s {TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD")}");
                return;
            }

            UpdatedDatabase = true;

            // Show download starting
            OnStarted($"{TranslationDictionary.GetText("SYNC_DOWNLOADING")} {count} {TranslationDictionary.GetText("SYNC_MODELTYPELOCALIZATION")}(s)");

            // Create client
            var client = InitializeServiceClient<IModelService>();

            try
            {
                #region Download Data
                // Var Init
                var trackingEntry = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool("ModelTypeLocalization", null)).FirstOrDefault();
                // Running total of records saved in this run, used for progress and the completion
                // message.
                var current = 0;
                // Starts at 1 only so the loop runs once; afterwards it holds the size of the last
                // batch returned by Get.
                var batchSize = 1;

                // Get the load type and the sequence number
                var sequenceNumber = trackingEntry?.SequenceNumber ?? 0;

                // call DSMService
                while (batchSize > 0 && count > 0 && !DSMApplication.Service.Utilities.ServiceAccess.ConnectionLost)
                {
                    // Get Records
                    batchSize = Get(current, count, ref sequenceNumber, client);

                    // Increment
                    current += batchSize;

                    // no need to keep calling if last batchsize was less than batch download size
                    if (batchSize < BatchDownloadSize)
                    {
                        // Example with BatchDownloadSize 50 and 120 new records: batches of 50, 50
                        // and 20 are saved and current ends at 120, and the final 20 stops the
                        // loop. A batch of 0 also stops it, so count only gates entry to the loop
                        // and does not cap the total.
                        break;
                    }
                }
                #endregion

                // Check for connection loss
                if (DSMApplication.Service.Utilities.ServiceAccess.ConnectionLost)
                {
                    // A lost connection is reported without an exception, whereas other failures
                    // are reported and rethrown to the caller.
                    OnError($"{TranslationDictionary.GetText("SYNC_CONNECTIONLOST")}");
                }
                else
                {
                    // Show download complete
                    OnCompleted($"{current} {TranslationDictionary.GetText("SYNC_MODELTYPELOCALIZATION")}(s) {TranslationDictionary.GetText("SYNC_DOWNLOADED")}", true);
                }
            }
            catch (Exception ex)
            {
                OnError($"{TranslationDictionary.GetText("SYNC_ERROR")} {TranslationDictionary.GetText("SYNC_DOWNLOADING")} {TranslationDictionary.GetText("SYNC_MODELTYPELOCALIZATION")}s", ex);
                throw;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Fetches the batch after sequenceNumber, saves it, then advances sequenceNumber to the
        /// batch maximum so the next call starts after it. An empty batch leaves sequenceNumber
        /// unchanged and returns 0. current is a copy, so adding to it here only changes the
        /// progress message.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IModelService service)
        {
            // Get the download data
            var download = service.GetModelTypeLocalizations(sequenceNumber, BatchDownloadSize);

            // Check for data
            if (download.Any())
            {
                // Save data
                SaveModelTypeLocalizations(download);

                // Get the last sequence number
                sequenceNumber = (int)download.Max(x => x.SequenceNumber);

                // Update increment
                current += download.Count;

                // Progress
                OnProgress(current, totalCount, $"{TranslationDictionary.GetText("SYNC_DOWNLOADED")} {current}/{totalCount} {TranslationDictionary.GetText("SYNC_MODELTYPELOCALIZATION")}(s)");
            }

            return download.Count;
        }

        /// <summary>
        /// Applies one batch in a single transaction; any failure rolls back every change in the
        /// batch, including the tracking entry, and rethrows.
        /// </summary>
        private void SaveModelTypeLocalizations(IEnumerable<ModelTypeLocalization> breakFixCauseLocalizations)
        {
            var transactionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ITransactionProcess>();
            var bfclProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IModelTypeLocalizationProcess>();
            var trackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDataUpdateTrackingProcess>();

            try
            {
                // Set cntr
                var bfclSequenceNumber = 0;

                // Start transaction so we only save all of the data or none of it
                transactionProcess.Call(x => x.BeginTransaction());

                #region Save model type localizations to client database
                foreach (var breakFixCauseLocalization in breakFixCauseLocalizations)
                {
                    // Save to client database
                    if (breakFixCauseLocalization.Deleted)
                    {
                        // Deleted entries are removed by model type and language code instead of
                        // being updated.
                        bfclProcess.Call(x => x.DeleteModelTypeLocalization(breakFixCauseLocalization.ModelType, breakFixCauseLocalization.ThreeLetterLanguageCode));
                    }
                    else
                    {
                        // The tuple order is language code, description, model type.
                        var clientModelTypeLocalization = new Tuple<string, string, string>(breakFixCauseLocalization.ThreeLetterLanguageCode, breakFixCauseLocalization.Description, breakFixCauseLocalization.ModelType);
                        bfclProcess.Call(x => x.AddUpdateModelTypeLocalizationDownload(clientModelTypeLocalization));
                    }
                    // The tracker receives the last item's number, narrowed to int, while Get
                    // resumes from the batch maximum; the two agree when items arrive in ascending
                    // order.
                    bfclSequenceNumber = (int)breakFixCauseLocalization.SequenceNumber;
                }
                #endregion

                #region Save Sequence Number to tracker
                // Find last record
                var lastSequenceUpdate = trackingProcess.Call(x => x.GetByTypeAndServiceTool("ModelTypeLocalization", null)).FirstOrDefault();

                // Check to see if last exists - create if needed
                var dataUpdateTracking = lastSequenceUpdate ?? trackingProcess.Call(x => x.InitializeDataUpdateTracking());

                // Set properties
                dataUpdateTracking.DataType = "ModelTypeLocalization";
                // Written in the same transaction as the records, so the stored position cannot
                // get ahead of the stored data.
                dataUpdateTracking.SequenceNumber = bfclSequenceNumber;

                // Save last send first
                trackingProcess.Call(x => x.SaveDataUpdateTracking(dataUpdateTracking));
                #endregion

                // Transaction save
                transactionProcess.Call(x => x.Commit());
            }
            catch
            {
                // Transaction rollback
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }

        #endregion
    }
}
