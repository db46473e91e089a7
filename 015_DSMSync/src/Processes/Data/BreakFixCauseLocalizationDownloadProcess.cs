/*
 * Downloads break-fix cause localizations (a description per cause and language) from the in-field
 * automation service in batches, resuming from a sequence number kept in a data-update-tracking
 * row of type "BreakFixCauseLocalization". Start reads the stored sequence number and loops over
 * Get; each Get fetches one batch, passes it to SaveBreakFixCauseLocalizations, advances the
 * sequence number and reports progress. The save step applies deletes and upserts through the
 * break-fix cause process and rewrites the tracking row inside one transaction. Completion, a lost
 * connection or an error is reported through the base-class callbacks.
 */
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DSMSync.Processes.Data
{
    internal class BreakFixCauseLocalizationDownloadProcess : DataProcessBase
    {
        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_BREAKFIXCAUSELOCALIZATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        public override ProcessTypes ProcessType { get { return ProcessTypes.BreakFixCauseLocalizationDownload; } }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            // Lists both the language and break-fix cause downloads as dependencies; each
            // localization refers to a three-letter language code and a cause code.
            get { return new List<ProcessTypes>(new[] { ProcessTypes.LanguageDownload, ProcessTypes.BreakFixCauseDownload }); }
        }

        public BreakFixCauseLocalizationDownloadProcess() : base(ServiceLifeStyle.Reuse) { }

        public override void Start(int count)
        {
            // Cleared first so that a run with nothing to fetch reports no database change; it
            // becomes true only once a download is about to happen.
            UpdatedDatabase = false;

            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_BREAKFIXCAUSELOCALIZATION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            UpdatedDatabase = true;

            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_BREAKFIXCAUSELOCALIZATION") + "(s)");

            IInFieldAutomationService service = InitializeServiceClient<IInFieldAutomationService>();

            try
            {
                // The sequence number stored by the last committed batch is the resume point; with
                // no tracking row the download starts from 0.
                IDataUpdateTracking lastSequenceUpdate = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool("BreakFixCauseLocalization", null)).FirstOrDefault();

                int skip = 0;
                // Set to 1 only so that the loop body runs at least once.
                int downloadedCount = 1;
                int highestSequenceNumber = lastSequenceUpdate?.SequenceNumber ?? 0;

                // The loop ends on an empty batch, a lost connection, or a batch shorter than
                // BatchDownloadSize; e.g. with a batch size of 50 and 120 pending rows, batches of
                // 50, 50 and 20 arrive, the 20 ends the loop, and skip is 120.
                while (downloadedCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    downloadedCount = Get(skip, count, ref highestSequenceNumber, service);
                    // skip counts saved rows; it feeds Get's progress and the completion message.
                    skip += downloadedCount;

                    if (downloadedCount < BatchDownloadSize)
                        break;
                }

                // A lost connection is reported as an error without a completion message; batches
                // already committed remain, and the next run resumes from the stored sequence
                // number.
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                    return;
                }

                OnCompleted(skip + " " + TranslationDictionary.GetText("SYNC_BREAKFIXCAUSELOCALIZATION") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
            }
            catch (Exception exception)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_BREAKFIXCAUSELOCALIZATION") + "s", exception, true);
                // Rethrown after reporting so that the caller also sees the failure.
                throw;
            }
        }

        /// <summary>
        /// Requests one batch with the current sequenceNumber and BatchDownloadSize, saves it, then
        /// raises sequenceNumber to the batch's highest value so the next request moves on. current
        /// is the total saved before this batch. Returns the batch size; 0 means nothing was saved
        /// or reported and makes Start stop.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            IList<BreakFixCauseLocalization> breakFixCauseLocalizations = service.GetBreakFixCauseLocalizations(sequenceNumber, BatchDownloadSize);

            if (breakFixCauseLocalizations.Any())
            {
                SaveBreakFixCauseLocalizations(breakFixCauseLocalizations);

                sequenceNumber = breakFixCauseLocalizations.Max(x => x.SequenceNumber);
                current += breakFixCauseLocalizations.Count;

                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_BREAKFIXCAUSELOCALIZATION") + "(s)");
            }

            return breakFixCauseLocalizations.Count;
        }

        /// <summary>
        /// Every delete or upsert in the batch, plus the tracking-row update, runs inside one
        /// transaction; any exception calls Rollback and is rethrown to Get and Start.
        /// </summary>
        private void SaveBreakFixCauseLocalizations(IEnumerable<BreakFixCauseLocalization> breakFixCauseLocalizations)
        {
            IProxy<ITransactionProcess> transactionProcessProxy = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            IProxy<IBreakFixCauseProcess> breakFixCauseProcessProxy = Proxy.Current.Factory.CreateProxy<IBreakFixCauseProcess>();
            IProxy<IDataUpdateTrackingProcess> dataUpdateTrackingProcessProxy = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                int highestSequenceNumber = 0;

                transactionProcessProxy.Call(x => x.BeginTransaction());

                foreach (BreakFixCauseLocalization breakFixCauseLocalization in breakFixCauseLocalizations)
                {
                    // A deleted localization is identified by both its cause code and its
                    // three-letter language code, because one cause can have a localization per
                    // language.
                    if (breakFixCauseLocalization.Deleted)
                        breakFixCauseProcessProxy.Call(x => x.DeleteBreakFixCauseLocalization(breakFixCauseLocalization.BreakFixCause, breakFixCauseLocalization.ThreeLetterLanguageCode));
                    else
                    {
                        // The tuple order is language code, description, cause code;
                        // AddUpdateBreakFixCauseLocalizationDownload receives only this tuple, so
                        // the three values must stay in this order.
                        Tuple<string, string, string> clientBreakFixCauseLocalization = new Tuple<string, string, string>(
                            breakFixCauseLocalization.ThreeLetterLanguageCode,
                            breakFixCauseLocalization.Description,
                            breakFixCauseLocalization.BreakFixCause);

                        breakFixCauseProcessProxy.Call(x => x.AddUpdateBreakFixCauseLocalizationDownload(clientBreakFixCauseLocalization));
                    }

                    // Ends as the sequence number of the last row in enumeration order, which is
                    // the value stored in the tracking row.
                    highestSequenceNumber = breakFixCauseLocalization.SequenceNumber;
                }

                // Reuses the "BreakFixCauseLocalization" tracking row or initializes one when none
                // exists, so the first download also records where it stopped.
                IDataUpdateTracking lastSequenceUpdate = dataUpdateTrackingProcessProxy.Call(x => x.GetByTypeAndServiceTool("BreakFixCauseLocalization", null)).FirstOrDefault() ?? dataUpdateTrackingProcessProxy.Call(x => x.InitializeDataUpdateTracking());
                lastSequenceUpdate.DataType = "BreakFixCauseLocalization";
                lastSequenceUpdate.SequenceNumber = highestSequenceNumber;
                dataUpdateTrackingProcessProxy.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                transactionProcessProxy.Call(x => x.Commit());
            }
            catch
            {
                transactionProcessProxy.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
