/*
 * Downloads assignment types from the server service in batches and applies them to the local
 * store. Start reads the locally saved sequence number for the "AssignmentType" tracker and then
 * calls Get repeatedly. Get fetches records newer than that number, hands them to
 * SaveAssignmentTypes, and moves the number forward through its ref parameter. SaveAssignmentTypes
 * writes one batch together with the updated tracker inside a transaction and rolls back on
 * failure. The loop stops on an empty or short batch or a lost connection, and the outcome is
 * reported through OnStarted, OnProgress, OnCompleted or OnError.
 */
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DSMSync.Processes.Data
{
    internal class AssignmentTypeDownloadProcess : DataProcessBase
    {
        public override string MessageKey => $"{TranslationDictionary.GetText("SYNC_ASSIGNMENTTYPE")} {TranslationDictionary.GetText("SYNC_DOWNLOAD")}";
        public override ProcessTypes ProcessType => ProcessTypes.AssignmentTypeDownload;
        /// <summary>
        /// No other process types are listed as prerequisites for this download.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies =>
            new List<ProcessTypes>();

        public AssignmentTypeDownloadProcess() : base(ServiceLifeStyle.NoCache)
        {
        }

        /// <summary>
        /// count is the number of records expected; it feeds the messages and progress total, and
        /// the work is skipped entirely when it is 0 or negative.
        /// </summary>
        public override void Start(int count)
        {
            // Reset first so a zero-count run reports that nothing was written; it becomes true
            // before any batch is fetched, even if every batch then turns out empty.
            UpdatedDatabase = false;

            if (count == 0)
            {
                OnCompleted($"{TranslationDictionary.GetText("SYNC_NO")} {TranslationDictionary.GetText("SYNC_ASSIGNMENTTYPE")}s {TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD")}", false);
                return;
            }
            UpdatedDatabase = true;

            OnStarted($"{TranslationDictionary.GetText("SYNC_DOWNLOADING")} {count.ToString()} {TranslationDictionary.GetText("SYNC_ASSIGNMENTTYPE")}(s)");

            IInFieldAutomationService service = InitializeServiceClient<IInFieldAutomationService>();

            try
            {
                IDataUpdateTracking lastSequenceUpdate = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>()
                    .Call(x => x.GetByTypeAndServiceTool("AssignmentType", null)).FirstOrDefault();

                int currentCount = 0;
                // Seeded with 1 so the loop condition admits the first pass.
                int localCount = 1;
                // With no tracker row yet, downloading starts from sequence number 0.
                int sequenceNumber = lastSequenceUpdate?.SequenceNumber ?? 0;
                // count never changes inside the loop; the count > 0 test only keeps a negative
                // count from fetching any batch.
                while (localCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    // Get returns the batch size and sets sequenceNumber to the highest number it
                    // saved, so the next call asks for later records.
                    localCount = Get(currentCount, count, ref sequenceNumber, service);
                    currentCount += localCount;
                    // A batch smaller than BatchDownloadSize is taken as the last. With a batch
                    // size of 100 and 250 records, passes return 100, 100 and 50, and the loop
                    // ends after the third with currentCount 250.
                    if (localCount < BatchDownloadSize)
                    {
                        break;
                    }
                }

                // The loop can also exit on a lost connection; then completion is not reported,
                // although batches saved before it stay committed.
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"));
                    return;
                }

                OnCompleted($"{currentCount.ToString()} {TranslationDictionary.GetText("SYNC_ASSIGNMENTTYPE")}(s) {TranslationDictionary.GetText("SYNC_DOWNLOADED")}");
            }
            catch (Exception exception)
            {
                OnError($"{TranslationDictionary.GetText("SYNC_ERROR")} {TranslationDictionary.GetText("SYNC_DOWNLOADING")} {TranslationDictionary.GetText("SYNC_ASSIGNMENTTYPE")}s", exception);
                // Rethrown after reporting so the caller also sees the failure.
                throw;
            }
        }

        /// <summary>
        /// current is a copy used only for the progress message; Start adds the returned count to
        /// its own total.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            // Only the sequence number is sent, so the batch size is whatever the service returns.
            IList<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.AssignmentType> serverAssignmentTypes =
                service.GetAssignmentTypes(sequenceNumber);

            if (serverAssignmentTypes.Any())
            {
                //Save
                SaveAssignmentTypes(serverAssignmentTypes);

                // Takes the highest sequence number in the batch regardless of the order the items
                // arrive in.
                sequenceNumber = serverAssignmentTypes.Max(x => x.SequenceNumber);
                current += serverAssignmentTypes.Count;
                OnProgress(current, totalCount,
                    $"{TranslationDictionary.GetText("SYNC_DOWNLOADED")} {current.ToString()}/{totalCount.ToString()} {TranslationDictionary.GetText("SYNC_ASSIGNMENTTYPE")}(s)");
            }
            return serverAssignmentTypes.Count;
        }

        private void SaveAssignmentTypes(IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.AssignmentType> assignmentTypes)
        {
            IProxy<ITransactionProcess> transactionProxy = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            IProxy<IAssignmentTypeProcess> assignmentTypeProxy = Proxy.Current.Factory.CreateProxy<IAssignmentTypeProcess>();
            IProxy<IDataUpdateTrackingProcess> dataUpdateTrackingProxy =
                Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                // Get never calls this with an empty list, so this 0 is always overwritten.
                int maxSequenceNumber = 0;

                //Transaction Start
                transactionProxy.Call(x => { x.BeginTransaction(); });

                // Each record is applied by its Code alone: deleted ones are removed, others added
                // or updated. After the loop maxSequenceNumber holds the last enumerated record's
                // number.
                foreach (VALTEMEX.Server.DSM.Service.Contracts.DataContracts.AssignmentType assignmentType in assignmentTypes)
                {
                    if (assignmentType.Deleted)
                    {
                        assignmentTypeProxy.Call(x => x.DeleteAssignmentType(assignmentType.Code));
                    }
                    else
                    {
                        assignmentTypeProxy.Call(x =>
                            x.AddUpdateAssignmentTypeDownload(assignmentType.Code));
                    }

                    //Update tracker
                    maxSequenceNumber = assignmentType.SequenceNumber;
                }

                // Reuses the existing tracker row or creates one on the first download, and saves
                // it inside the same transaction as the records.
                IDataUpdateTracking lastSequenceUpdate = dataUpdateTrackingProxy.Call(x => x.GetByTypeAndServiceTool("AssignmentType", null)).FirstOrDefault()
                    ?? dataUpdateTrackingProxy.Call(x => x.InitializeDataUpdateTracking());
                lastSequenceUpdate.DataType = "AssignmentType";
                lastSequenceUpdate.SequenceNumber = maxSequenceNumber;
                dataUpdateTrackingProxy.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                //Transaction End
                transactionProxy.Call(x => { x.Commit(); });
            }
            catch
            {
                // Any failure, including in the tracker update, rolls back the whole batch and is
                // rethrown to Start's handler.
                transactionProxy.Call(x => { x.Rollback(); });
                throw;
            }
        }


    }
}
