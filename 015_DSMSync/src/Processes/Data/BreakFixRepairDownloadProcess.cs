/*
 * Downloads break-fix repair codes from the in-field automation service page by page and applies
 * them to the local store. Start reads the sequence number kept for "BreakFixRepair" and loops
 * over Get until a short or empty page arrives or the connection drops. Get fetches a page, hands
 * it to SaveBreakFixRepairs and advances the sequence number by ref. The save applies deletions
 * and additions and records the new sequence number inside one transaction.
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
    class BreakFixRepairDownloadProcess : DataProcessBase
    {
        public BreakFixRepairDownloadProcess()
            : base(ServiceLifeStyle.Reuse)
        {
        }

        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_BREAKFIXREPAIR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.BreakFixRepairDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            // The assignment download is listed as the single prerequisite of this process.
            get { return new List<ProcessTypes>() { ProcessTypes.AssignmentDownload }; }
        }

        public override void Start(int count)
        {
            // Stays false when the count is zero, so an empty run reports no database change.
            UpdatedDatabase = false;
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_BREAKFIXREPAIR") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            UpdatedDatabase = true;

            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count.ToString() + " " + TranslationDictionary.GetText("SYNC_BREAKFIXREPAIR") + "(s)");

            var service = InitializeServiceClient<IInFieldAutomationService>();

            try
            {
                // With no tracking row for "BreakFixRepair" the download starts from sequence
                // number 0.
                var dataUpdateTracking = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool("BreakFixRepair", null)).FirstOrDefault();
                int current = 0;
                // Starts at 1 so that the while condition admits the first fetch.
                int batchCount = 1;
                int sequenceNumber = dataUpdateTracking == null ? 0 : dataUpdateTracking.SequenceNumber;

                // Only a full page of BatchDownloadSize items continues the loop. For a page size
                // of 50 with 120 pending repairs, the pages are 50, 50 and 20, and the page of 20
                // stops the loop with current = 120.
                while (batchCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    batchCount = Get(current, count, ref sequenceNumber, service);
                    current += batchCount;
                    if (batchCount < BatchDownloadSize)
                    {
                        break;
                    }
                }

                // Pages saved before the connection was lost remain committed, and their sequence
                // number is already stored for the next run.
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                }
                else
                {
                    OnCompleted(current.ToString() + " " + TranslationDictionary.GetText("SYNC_BREAKFIXREPAIR") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                }
            }
            catch (Exception ex)
            {
                // The error is reported, then rethrown to the caller.
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_BREAKFIXREPAIR") + "s", ex, true);
                throw;
            }
        }

        /// <summary>
        /// The current passed in is only used to build the progress figures; the caller keeps its
        /// own running total from the return value.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            var breakFixes = service.GetBreakFixRepairs(sequenceNumber, BatchDownloadSize);

            if (breakFixes.Any())
            {
                SaveBreakFixRepairs(breakFixes);
                // Moved only after a successful save, so the next page starts after the highest
                // sequence number just stored.
                sequenceNumber = breakFixes.Max(x => x.SequenceNumber);
                current = current + breakFixes.Count;
                OnProgress(current , totalCount , TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current.ToString() + "/" + totalCount.ToString() + " " + TranslationDictionary.GetText("SYNC_BREAKFIXREPAIR") + "(s)");
            }

            return breakFixes.Count;
        }

        private void SaveBreakFixRepairs(IEnumerable<BreakFixRepair> breakFixes)
        {
            var transactionProcess = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var breakFixRepairProcess = Proxy.Current.Factory.CreateProxy<IBreakFixRepairProcess>();
            var dataUpdateTrackingProcess = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                // Receives the sequence number of each repair in turn, so the value written is the
                // last item's number, not the page maximum.
                int lastSequenceNumberUpdated = 0;

                transactionProcess.Call(x => x.BeginTransaction());
                foreach (var breakFix in breakFixes)
                {
                    if (breakFix.Deleted)
                    {
                        // Repairs are identified only by Code, both for deletion and for
                        // add/update.
                        breakFixRepairProcess.Call(x => x.DeleteBreakFixRepair(breakFix.Code));
                    }
                    else
                    {
                        breakFixRepairProcess.Call(x => x.AddUpdateBreakFixRepairDownload(breakFix.Code));
                    }
                    lastSequenceNumberUpdated = breakFix.SequenceNumber;
                }

                // Creates a tracking row when none exists; setting DataType lets the next lookup
                // by "BreakFixRepair" find it.
                var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("BreakFixRepair", null)).FirstOrDefault() ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());
                lastSequenceUpdate.DataType = "BreakFixRepair";
                lastSequenceUpdate.SequenceNumber = lastSequenceNumberUpdated;
                dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                // Committing after the tracking save keeps the stored sequence number in step with
                // the rows written.
                transactionProcess.Call(x => x.Commit());
            }
            catch
            {
                // A failure anywhere in the page, tracking update included, undoes the whole page
                // before rethrowing.
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
