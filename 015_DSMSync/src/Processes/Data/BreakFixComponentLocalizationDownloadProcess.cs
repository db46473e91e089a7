/*
 * Downloads break-fix component localizations from the in-field automation service in batches and
 * applies them to the local store. Start reads the last stored sequence number and then calls Get
 * repeatedly; each call fetches one batch from that number, saves it, moves the number forward and
 * reports progress. SaveBreakFixComponentLocalizations writes a batch and the new tracking
 * sequence number in one transaction, so a failed batch leaves both the rows and the stored number
 * unchanged. Start, progress, completion and error notices all go through the base class methods.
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
    class BreakFixComponentLocalizationDownloadProcess : DataProcessBase
    {
        public BreakFixComponentLocalizationDownloadProcess()
            : base(ServiceLifeStyle.Reuse)
        {
        }

        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_BREAKFIXCOMPONENTLOCALIZATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.BreakFixComponentLocalizationDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            // Declares the language and break-fix component downloads as prerequisites of this
            // process; a new list is built on every read.
            get { return new List<ProcessTypes>() { ProcessTypes.LanguageDownload, ProcessTypes.BreakFixComponentDownload }; }
        }

        public override void Start(int count)
        {
            // Cleared first so that a run with nothing to download reports no database change.
            UpdatedDatabase = false;
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_BREAKFIXCOMPONENTLOCALIZATION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            UpdatedDatabase = true;

            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count.ToString() + " " + TranslationDictionary.GetText("SYNC_BREAKFIXCOMPONENTLOCALIZATION") + "(s)");

            // The client is created outside the try block, so a failure here is not reported
            // through OnError below.
            var service = InitializeServiceClient<IInFieldAutomationService>();

            try
            {
                // Resumes from the tracking record for this data type; when no record exists yet
                // the download starts at sequence number 0.
                var dataUpdateTracking = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool("BreakFixComponentLocalization", null)).FirstOrDefault();
                int current = 0;
                // Set to 1 only so that the loop body runs at least once.
                int batchCount = 1;
                int sequenceNumber = dataUpdateTracking == null ? 0 : dataUpdateTracking.SequenceNumber;

                // The loop ends on an empty batch, on a lost connection, or through the break on a
                // batch shorter than BatchDownloadSize, which marks the last page. With a batch
                // size of 100 and 250 pending rows, batches of 100, 100 and 50 give current = 250,
                // and the batch of 50 ends the loop. Here count only guards against zero and does
                // not cap how many rows are fetched.
                while (batchCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    batchCount = Get(current, count, ref sequenceNumber, service);
                    current += batchCount;
                    if (batchCount < BatchDownloadSize)
                    {
                        break;
                    }
                }

                // Batches committed before the connection dropped stay saved, and the next run
                // resumes after them through the tracking record.
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                }
                else
                {
                    OnCompleted(current.ToString() + " " + TranslationDictionary.GetText("SYNC_BREAKFIXCOMPONENTLOCALIZATION") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                }
            }
            catch (Exception ex)
            {
                // The failure is reported to listeners and then rethrown so the caller sees it
                // too.
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_BREAKFIXCOMPONENTLOCALIZATION") + "s", ex, true);
                throw;
            }
        }

        /// <summary>
        /// current is a copy, so the total built here only feeds the progress message; Start adds
        /// the returned count itself. sequenceNumber is passed by ref so that the next call
        /// continues from the highest sequence number in this batch.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            var breakFixComponentLocalizations = service.GetBreakFixComponentLocalizations(sequenceNumber, BatchDownloadSize);

            if (breakFixComponentLocalizations.Any())
            {
                SaveBreakFixComponentLocalizations(breakFixComponentLocalizations);
                // Updated only after the save succeeds, so a thrown save leaves the caller's
                // sequence number as it was.
                sequenceNumber = breakFixComponentLocalizations.Max(x => x.SequenceNumber);
                current = current + breakFixComponentLocalizations.Count;
                OnProgress(current , totalCount , TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current.ToString() + "/" + totalCount.ToString() + " " + TranslationDictionary.GetText("SYNC_BREAKFIXCOMPONENTLOCALIZATION") + "(s)");
            }

            return breakFixComponentLocalizations.Count;
        }

        private void SaveBreakFixComponentLocalizations(IEnumerable<BreakFixComponentLocalization> breakFixComponentLocalizations)
        {
            var transactionProcess = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var breakFixComponentProcess = Proxy.Current.Factory.CreateProxy<IBreakFixComponentProcess>();
            var dataUpdateTrackingProcess = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                // Ends as the sequence number of the last item in enumeration order, and that is
                // the value stored; Get uses the batch maximum instead.
                int lastSequenceNumberUpdated = 0;

                transactionProcess.Call(x => x.BeginTransaction());
                foreach (var breakFixComponentLocalization in breakFixComponentLocalizations)
                {
                    if (breakFixComponentLocalization.Deleted)
                    {
                        // Deleted rows are removed by component and three-letter language code.
                        breakFixComponentProcess.Call(x => x.DeleteBreakFixComponentLocalization(breakFixComponentLocalization.BreakFixComponent, breakFixComponentLocalization.ThreeLetterLanguageCode));
                    }
                    else
                    {
                        // The tuple holds the language code, the description and the component, in
                        // that order.
                        var clientBreakFixComponentLocalization = new Tuple<string, string, string>(breakFixComponentLocalization.ThreeLetterLanguageCode, breakFixComponentLocalization.Description, breakFixComponentLocalization.BreakFixComponent);
                        breakFixComponentProcess.Call(x => x.AddUpdateBreakFixComponentLocalizationDownload(clientBreakFixComponentLocalization));
                    }
                    lastSequenceNumberUpdated = breakFixComponentLocalization.SequenceNumber;
                }

                // Reuses this type's tracking row or initializes a new one; DataType is set so
                // that the lookup by "BreakFixComponentLocalization" finds the row on the next
                // run.
                var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("BreakFixComponentLocalization", null)).FirstOrDefault() ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());
                lastSequenceUpdate.DataType = "BreakFixComponentLocalization";
                lastSequenceUpdate.SequenceNumber = lastSequenceNumberUpdated;
                dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                // The rows and the new tracking sequence number are committed together.
                transactionProcess.Call(x => x.Commit());
            }
            catch
            {
                // Any failure in the batch, including in the tracking update, rolls everything
                // back before rethrowing.
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
