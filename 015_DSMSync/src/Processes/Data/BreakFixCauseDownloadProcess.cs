/*
 * Downloads break-fix cause records from the in-field automation service into the local store in
 * batches, resuming from a sequence number kept in a data-update-tracking row of type
 * "BreakFixCause". Start reads that stored sequence number and calls Get repeatedly; each Get
 * fetches one batch, hands it to SaveBreakFixCauses, advances the sequence number and reports
 * progress. SaveBreakFixCauses applies deletes and upserts and rewrites the tracking row inside
 * one transaction, so the stored position moves forward batch by batch. Start ends by reporting
 * completion, a lost connection or an error through the base-class callbacks.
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
    internal class BreakFixCauseDownloadProcess : DataProcessBase
    {
        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_BREAKFIXCAUSE") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        public override ProcessTypes ProcessType { get { return ProcessTypes.BreakFixCauseDownload; } }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            // A new list is built on every read; the assignment download is the only dependency
            // listed.
            get { return new List<ProcessTypes>(new[] { ProcessTypes.AssignmentDownload }); }
        }

        public BreakFixCauseDownloadProcess() : base(ServiceLifeStyle.Reuse) { }

        public override void Start(int count)
        {
            // Cleared first so that a run with nothing to fetch reports no database change; it
            // becomes true only once a download is about to happen.
            UpdatedDatabase = false;

            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_BREAKFIXCAUSE") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            UpdatedDatabase = true;

            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_BREAKFIXCAUSE") + "(s)");

            IInFieldAutomationService service = InitializeServiceClient<IInFieldAutomationService>();

            try
            {
                // The sequence number saved by the last committed batch is the starting point;
                // with no tracking row yet, the download starts from 0.
                IDataUpdateTracking lastSequenceUpdate = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool("BreakFixCause", null)).FirstOrDefault();

                int skip = 0;
                // Set to 1 only so that the loop body runs at least once.
                int downloadedCount = 1;
                int highestSequenceNumber = lastSequenceUpdate?.SequenceNumber ?? 0;

                // The loop stops on an empty batch, on a lost connection, or on a batch shorter
                // than BatchDownloadSize; e.g. if BatchDownloadSize were 100 and 250 records were
                // pending, batches of 100, 100 and 50 arrive, the third ends the loop and skip is
                // 250.
                while (downloadedCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    downloadedCount = Get(skip, count, ref highestSequenceNumber, service);
                    // skip is the running total of saved records, used for both the progress
                    // passed to Get and the completion message.
                    skip += downloadedCount;

                    if (downloadedCount < BatchDownloadSize)
                        break;
                }

                // A lost connection ends the run as an error with no completion message; batches
                // already committed stay saved and the next run resumes after them.
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                    return;
                }

                OnCompleted(skip + " " + TranslationDictionary.GetText("SYNC_BREAKFIXCAUSE") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
            }
            catch (Exception exception)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_BREAKFIXCAUSE") + "s", exception, true);
                // Rethrown after reporting, so the caller also sees the failure.
                throw;
            }
        }

        /// <summary>
        /// Fetches one batch for sequenceNumber and BatchDownloadSize, saves it, then sets
        /// sequenceNumber to the highest value in the batch so the next call asks for later
        /// records. current is the total saved before this batch. Returns the batch size; an empty
        /// batch returns 0, saves nothing and reports no progress, which makes Start stop.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            IList<BreakFixCause> breakFixCausees = service.GetBreakFixCauses(sequenceNumber, BatchDownloadSize);

            if (breakFixCausees.Any())
            {
                SaveBreakFixCauses(breakFixCausees);

                sequenceNumber = breakFixCausees.Max(x => x.SequenceNumber);
                current += breakFixCausees.Count;

                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_BREAKFIXCAUSE") + "(s)");
            }

            return breakFixCausees.Count;
        }

        /// <summary>
        /// All writes for one batch and the tracking-row update go through a single transaction; on
        /// any exception Rollback is called and the exception is rethrown to Get and Start.
        /// </summary>
        private void SaveBreakFixCauses(IEnumerable<BreakFixCause> breakFixCausees)
        {
            IProxy<ITransactionProcess> transactionProcessProxy = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            IProxy<IBreakFixCauseProcess> breakFixCauseProcessProxy = Proxy.Current.Factory.CreateProxy<IBreakFixCauseProcess>();
            IProxy<IDataUpdateTrackingProcess> dataUpdateTrackingProcessProxy = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                int highestSequenceNumber = 0;

                transactionProcessProxy.Call(x => x.BeginTransaction());

                foreach (BreakFixCause breakFixCause in breakFixCausees)
                {
                    // Deleted records are removed by Code; all others are added or updated by Code
                    // alone.
                    if (breakFixCause.Deleted)
                        breakFixCauseProcessProxy.Call(x => x.DeleteBreakFixCause(breakFixCause.Code));
                    else
                        breakFixCauseProcessProxy.Call(x => x.AddUpdateBreakFixCauseDownload(breakFixCause.Code));

                    // Ends up holding the sequence number of the last record in enumeration order,
                    // which is the value written to the tracking row.
                    highestSequenceNumber = breakFixCause.SequenceNumber;
                }

                // Reuses the existing "BreakFixCause" tracking row or initializes a new one when
                // none exists, so the very first download also records its position.
                IDataUpdateTracking lastSequenceUpdate = dataUpdateTrackingProcessProxy.Call(x => x.GetByTypeAndServiceTool("BreakFixCause", null)).FirstOrDefault() ?? dataUpdateTrackingProcessProxy.Call(x => x.InitializeDataUpdateTracking());
                lastSequenceUpdate.DataType = "BreakFixCause";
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
