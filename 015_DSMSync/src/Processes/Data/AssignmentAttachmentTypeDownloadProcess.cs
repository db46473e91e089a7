/*
 * Downloads assignment attachment types from the in-field automation service in batches and
 * mirrors them into the local store. Start reads the last saved sequence number from the data
 * update tracking record, then calls Get repeatedly. Each Get fetches one batch from that sequence
 * number, passes it to SaveAssignmentAttachmentTypes and advances the sequence number by
 * reference. Each save runs in its own transaction that applies deletes and upserts and rewrites
 * the tracking record, so a failed batch rolls back without moving the stored position.
 */
using DSMApplication.Service.Utilities;
using BELDAVIK.WPF.Core.Common;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using System;
using System.Collections.Generic;
using System.Linq;
using DSMUtilities;

namespace DSMSync.Processes.Data
{
    internal class AssignmentAttachmentTypeDownloadProcess : DataProcessBase
    {
        public AssignmentAttachmentTypeDownloadProcess() : base(ServiceLifeStyle.NoCache)
        {
        }

        public override string MessageKey
        {
            get
            {
                return TranslationDictionary.GetText("SYNC_ASSIGNMENTATTACHMENTTYPE") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");
            }
        }

        public override ProcessTypes ProcessType { get { return ProcessTypes.AssignmentAttachmentTypeDownload; } }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                return new List<ProcessTypes>() { ProcessTypes.AssignmentDownload };
            }
        }

        /// <summary>
        /// count is the number of records expected. Zero finishes at once with UpdatedDatabase left
        /// false. A negative count passes that check, but the loop condition then skips
        /// downloading, so the process completes reporting 0 downloaded.
        /// </summary>
        public override void Start(int count)
        {
            UpdatedDatabase = false;

            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_ASSIGNMENTATTACHMENTTYPE") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            UpdatedDatabase = true;

            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count.ToString() + " " + TranslationDictionary.GetText("SYNC_ASSIGNMENTATTACHMENTTYPE") + "(s)");

            var service = InitializeServiceClient<IInFieldAutomationService>();

            try
            {
                // Resumes from the sequence number stored by an earlier save; with no tracking
                // record the download starts from 0.
                var token = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool("AssignmentAttachmentType", null)).FirstOrDefault();
                var current = 0;
                // Starting at 1 only lets the loop make its first call.
                var received = 1;
                var sequenceNumber = token?.SequenceNumber ?? 0;

                while ((received > 0) && (count > 0) && !ServiceAccess.ConnectionLost)
                {
                    received = Get(current, count, ref sequenceNumber, service);
                    current += received;

                    // A batch shorter than BatchDownloadSize is taken as the last one. With a
                    // batch size of 100 and 250 pending, the loop gets 100, 100, then 50, and
                    // stops with current at 250.
                    if (received < BatchDownloadSize)
                        break;
                }

                // The loop also exits when the connection drops, so this check decides between
                // reporting an error and a completed download.
                if (ServiceAccess.ConnectionLost)
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                else
                    OnCompleted(current.ToString() + " " + TranslationDictionary.GetText("SYNC_ASSIGNMENTATTACHMENTTYPE") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
            }
            catch (Exception ex)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_ASSIGNMENTATTACHMENTTYPE") + "s", ex, true);
                // The error is reported and the exception is still propagated to the caller.
                throw;
            }
        }

        /// <summary>
        /// current is passed by value, so adding to it here only feeds the progress message, and
        /// Start adds the returned count itself. An empty batch saves nothing, leaves
        /// sequenceNumber unchanged and returns 0.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            var results = service.GetAssignmentAttachmentType(sequenceNumber, BatchDownloadSize);

            if (results.Any())
            {
                SaveAssignmentAttachmentTypes(results);

                // Moving the by-ref sequence number to the highest one in the batch makes Start's
                // next call request from there.
                sequenceNumber = results.Max(x => x.SequenceNumber);
                current += results.Count;

                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current.ToString() + "/" + totalCount.ToString() + " " + TranslationDictionary.GetText("SYNC_ASSIGNMENTATTACHMENTTYPE") + "(s)");
            }

            return results.Count;
        }

        /// <summary>
        /// Applies one batch in a single transaction together with the tracking record, so the
        /// records and the stored sequence number are committed or rolled back together.
        /// </summary>
        private void SaveAssignmentAttachmentTypes(IEnumerable<AssignmentAttachmentType> attachmentTypes)
        {
            var trans = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var asgProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IAssignmentAttachmentTypeProcess>();
            var updateProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                var sequenceNumber = 0;

                trans.Call(x => x.BeginTransaction());

                foreach (var attachmentType in attachmentTypes)
                {
                    String assignmentAttachmentTypeCode = null;

                    // Deleted items are removed by code; the rest are added or updated by passing
                    // only the code.
                    if (attachmentType.Deleted)
                    {
                        asgProcess.Call(x => x.DeleteAssignmentAttachmentType(attachmentType.Code));
                    }
                    else
                    {
                        assignmentAttachmentTypeCode = attachmentType.Code;

                        asgProcess.Call(x => x.AddUpdateAssignmentAttachmentTypeDownload(assignmentAttachmentTypeCode));
                    }

                    // After the loop this holds the sequence number of the last item in
                    // enumeration order, and that is the value stored.
                    sequenceNumber = attachmentType.SequenceNumber;
                }

                // store last id received
                var lastSequenceUpdate = updateProcess.Call(x => x.GetByTypeAndServiceTool("AssignmentAttachmentType", null)).FirstOrDefault() ?? updateProcess.Call(x => x.InitializeDataUpdateTracking());
                // The existing tracking record is reused, or a new one is initialized when none
                // exists. DataType is set so the lookup in Start finds it under the same key.
                lastSequenceUpdate.DataType = "AssignmentAttachmentType";
                lastSequenceUpdate.SequenceNumber = sequenceNumber;

                updateProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                trans.Call(x => x.Commit());
            }
            catch
            {
                // Any failure in the deletes, upserts or tracking save undoes the whole batch
                // before the exception goes back through Get to Start.
                trans.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
