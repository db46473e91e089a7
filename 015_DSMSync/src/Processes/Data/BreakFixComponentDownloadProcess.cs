/*
 * Downloads break-fix component codes from the server in batches of BatchDownloadSize, resuming
 * after the sequence number stored under "BreakFixComponent" in the local data update tracking
 * record. Start loops over Get, which requests the next batch, passes it to SaveBreakFixComponents
 * and then moves the shared sequence number to the batch's highest value. Each batch's deletes,
 * add/updates and tracking update are written in one transaction. The process declares a
 * dependency on the assignment download.
 */
using System;
using System.Linq;
using BELDAVIK.Core;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using DSMUtilities;

namespace DSMSync.Processes.Data
{
    internal class BreakFixComponentDownloadProcess : DataProcessBase
    {
        public BreakFixComponentDownloadProcess() : base(ServiceLifeStyle.NoCache)
        {
        }

        /// <summary>
        /// Message to be displayed when sync process is initiated
        /// </summary>
        public override string MessageKey
        {
            get
            {
                return $"{TranslationDictionary.GetText("SYNC_BREAKFIXCOMPONENT")} {TranslationDictionary.GetText("SYNC_DOWNLOAD")}";
            }
        }

        /// <summary>
        /// Type of sync process
        /// </summary>
        public override ProcessTypes ProcessType
        {
            get
            {
                return ProcessTypes.BreakFixComponentDownload;
            }
        }

        /// <summary>
        /// BreakFixComponentDownload has a process dependency on AssignmentDownload
        /// </summary>
        protected override System.Collections.Generic.IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                return new System.Collections.Generic.List<ProcessTypes>() { ProcessTypes.AssignmentDownload };
            }
        }

        /// <summary>
        /// Start the BreakFixComponent download sync process
        /// </summary>
        /// <param name="count">Number of BreakFixComponentDownloads to be processed</param>
        public override void Start(int count)
        {
            // Reset at the start of every run, so a run with nothing to download reports no
            // database change.
            UpdatedDatabase = false;

            if (count == 0)
            {
                OnCompleted($"{TranslationDictionary.GetText("SYNC_NO")} {TranslationDictionary.GetText("SYNC_BREAKFIXCOMPONENT")}s {TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD")}", false);
                return;
            }

            //Database has been updated
            UpdatedDatabase = true;

            OnStarted($"{TranslationDictionary.GetText("SYNC_DOWNLOADING")} {count} {TranslationDictionary.GetText("SYNC_BREAKFIXCOMPONENT")}(s)");
            
            IInFieldAutomationService service = InitializeServiceClient<IInFieldAutomationService>();
                
            try
            {
                IProxy<IDataUpdateTrackingProcess> utilityProxy = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
                // With no tracking record yet, the download starts from sequence 0.
                IDataUpdateTracking lastUpdate = utilityProxy.Call(x => x.GetByTypeAndServiceTool("BreakFixComponent", null)).FirstOrDefault();

                int totaldownloaded = 0;
                // Seeded with 1 so the loop is entered; afterwards it holds the size of the last
                // batch.
                int maxDownload = 1;
                int sequenceNumber = lastUpdate?.SequenceNumber ?? 0;

                while (maxDownload > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    // Get returns how many items it stored, and a batch shorter than
                    // BatchDownloadSize ends the loop. For example, with a batch size of 100 and
                    // 250 items pending, batches of 100, 100 and 50 give totaldownloaded 250, and
                    // the 50 stops the loop without another request.
                    maxDownload = Get(totaldownloaded, count, ref sequenceNumber, service);
                    totaldownloaded += maxDownload;

                    //Check if we reached the last batch of download
                    if (maxDownload < BatchDownloadSize)
                        break;
                }

                // Connection loss is reported as an error; batches committed before it stay saved,
                // and the next run resumes after them.
                if (ServiceAccess.ConnectionLost)
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                else
                    OnCompleted($"{totaldownloaded} {TranslationDictionary.GetText("SYNC_BREAKFIXCOMPONENT")}(s) {TranslationDictionary.GetText("SYNC_DOWNLOADED")}", true);
            }
            catch (Exception ex)
            {
                // Failures from SaveBreakFixComponents arrive here after its rollback; the error
                // is reported and rethrown.
                OnError($"{TranslationDictionary.GetText("SYNC_ERROR")} {TranslationDictionary.GetText("SYNC_DOWNLOADING")} {TranslationDictionary.GetText("SYNC_BREAKFIXCOMPONENT")}s", ex, true);
                throw;
            }
        }

        /// <summary>
        /// Get the BreakFixComponent from the server
        /// </summary>
        /// <param name="current">Current index of the data to be processed</param>
        /// <param name="totalCount">Total number of BreakFixComponents to be processed</param>
        /// <param name="sequenceNumber">The sequence number of the data</param>
        /// <param name="service">The service client used to download BreakFixComponent from server</param>
        /// <returns>The number of BreakFixComponents downloaded from the server</returns>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            // Requests up to BatchDownloadSize items after sequenceNumber.
            var breakFixes = service.GetBreakFixComponents(sequenceNumber, BatchDownloadSize);

            // An empty batch skips saving and leaves sequenceNumber unchanged, and its count of 0
            // stops the loop.
            if (breakFixes.Any())
            {
                //Save/Delete the BreakFixComponents
                this.SaveBreakFixComponents(breakFixes);

                //Set last downloaded sequence
                sequenceNumber = breakFixes.Max(x => x.SequenceNumber);

                // current is the number downloaded so far; with 100 already done, a batch of 50
                // and totalCount 250, the progress reads 150/250.
                current += breakFixes.Count;
                OnProgress(current, totalCount, $"{TranslationDictionary.GetText("SYNC_DOWNLOADED")} {current}/{totalCount} {TranslationDictionary.GetText("SYNC_BREAKFIXCOMPONENT")}(s)");
            }

            return breakFixes.Count;
        }

        /// <summary>
        /// Applies one batch to the local store: each item is deleted or added/updated by its Code,
        /// and then the tracking record receives a sequence, all inside one transaction.
        /// </summary>
        private void SaveBreakFixComponents(System.Collections.Generic.IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.BreakFixComponent> breakFixes)
        {
            IProxy<ITransactionProcess> transactionProxy = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            IProxy<IBreakFixComponentProcess> breakFixProxy = Proxy.Current.Factory.CreateProxy<IBreakFixComponentProcess>();
            IProxy<IDataUpdateTrackingProcess> utilityProxy = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                // Holds the sequence of the item processed last; it stays 0 only for an empty
                // batch, which Get never passes in.
                int sequence = 0;
                transactionProxy.Call(x => x.BeginTransaction());

                foreach (var breakFix in breakFixes)
                {
                    if (breakFix.Deleted)
                    {
                        breakFixProxy.Call(x => x.DeleteBreakFixComponent(breakFix.Code));
                    }
                    else
                    {
                        breakFixProxy.Call(x => x.AddUpdateBreakFixComponentDownload(breakFix.Code));
                    }

                    // Overwritten on each item, so the tracking record receives the sequence of
                    // the last item enumerated.
                    sequence = breakFix.SequenceNumber;
                }

                // The tracking record is created on first use, then saved with its type set.
                var lastSequenceUpdate = utilityProxy.Call(x => x.GetByTypeAndServiceTool("BreakFixComponent", null)).FirstOrDefault() ?? utilityProxy.Call(x => x.InitializeDataUpdateTracking());
                lastSequenceUpdate.DataType = "BreakFixComponent";
                lastSequenceUpdate.SequenceNumber = sequence;
                utilityProxy.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                // Commit stores the batch and its sequence together; Get advances sequenceNumber
                // only after this returns.
                transactionProxy.Call(x => x.Commit());
            }
            catch
            {
                // Rollback discards every item of the batch and the sequence update. The exception
                // then passes through Get to Start, so the same batch is requested again on the
                // next run.
                transactionProxy.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
