/*
 * Downloads localized entries for assignment attachment types in batches and stores them locally.
 * Start resumes from the sequence number in the tracking record keyed
 * "AssignmentAttachmentTypeLocalization". Get fetches one batch and advances that number by
 * reference, and SaveAssignmentAttachmentTypeLocalizations applies the batch inside a transaction.
 * Each localization is identified by its attachment type and three-letter language code. Its
 * tracking record is separate from the attachment type one, so the two downloads keep independent
 * positions.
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
    internal class AssignmentAttachmentTypeLocalizationDownloadProcess : DataProcessBase
    {
        public AssignmentAttachmentTypeLocalizationDownloadProcess() : base(ServiceLifeStyle.NoCache)
        {
        }

        public override string MessageKey
        {
            get
            {
                return TranslationDictionary.GetText("SYNC_ASSIGNMENTATTACHMENTTYPELOCALIZATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");
            }
        }

        public override ProcessTypes ProcessType { get { return ProcessTypes.AssignmentAttachmentTypeLocalizationDownload; } }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                // Lists the language and attachment type downloads as dependencies; each
                // localization item carries a language code and an attachment type.
                return new List<ProcessTypes>() { ProcessTypes.LanguageDownload, ProcessTypes.AssignmentAttachmentTypeDownload };
            }
        }

        /// <summary>
        /// Zero finishes at once with UpdatedDatabase left false. A negative count passes that
        /// check, but the loop condition skips downloading, and the process completes reporting 0.
        /// </summary>
        public override void Start(int count)
        {
            UpdatedDatabase = false;

            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_ASSIGNMENTATTACHMENTTYPELOCALIZATION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            UpdatedDatabase = true;

            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count.ToString() + " " + TranslationDictionary.GetText("SYNC_ASSIGNMENTATTACHMENTTYPELOCALIZATION") + "(s)");

            var service = InitializeServiceClient<IInFieldAutomationService>();

            try
            {
                // Resumes from the sequence number saved by the previous batch; with no tracking
                // record it starts from 0.
                var token = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool("AssignmentAttachmentTypeLocalization", null)).FirstOrDefault();
                var current = 0;
                // Starting at 1 only lets the loop make its first call.
                var received = 1;
                var sequenceNumber = token?.SequenceNumber ?? 0;

                while ((received > 0) && (count > 0) && !ServiceAccess.ConnectionLost)
                {
                    received = Get(current, count, ref sequenceNumber, service);
                    current += received;

                    // A short batch ends the download. With a batch size of 50 and 120 pending,
                    // the calls return 50, 50 and 20, leaving current at 120.
                    if (received < BatchDownloadSize)
                        break;
                }

                // The loop also exits on a lost connection, so this check chooses between
                // reporting an error and reporting completion.
                if (ServiceAccess.ConnectionLost)
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                else
                    OnCompleted(current.ToString() + " " + TranslationDictionary.GetText("SYNC_ASSIGNMENTATTACHMENTTYPELOCALIZATION") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
            }
            catch (Exception ex)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_ASSIGNMENTATTACHMENTTYPELOCALIZATION") + "s", ex, true);
                // The error is reported and the exception is still propagated to the caller.
                throw;
            }
        }

        /// <summary>
        /// current is a value parameter, so the increment below only affects the progress text, and
        /// Start adds the returned count itself. An empty batch saves nothing and leaves
        /// sequenceNumber unchanged.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            var results = service.GetAssignmentAttachmentTypeLocalizations(sequenceNumber, BatchDownloadSize);

            if (results.Any())
            {
                SaveAssignmentAttachmentTypeLocalizations(results);

                // The highest sequence number in the batch becomes the starting point for Start's
                // next call.
                sequenceNumber = results.Max(x => x.SequenceNumber);
                current += results.Count;

                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current.ToString() + "/" + totalCount.ToString() + " " + TranslationDictionary.GetText("SYNC_ASSIGNMENTATTACHMENTTYPELOCALIZATION") + "(s)");
            }

            return results.Count;
        }

        /// <summary>
        /// Deletes, upserts and the tracking record update share one transaction, so a batch is
        /// stored completely or not at all.
        /// </summary>
        private void SaveAssignmentAttachmentTypeLocalizations(IEnumerable<AssignmentAttachmentTypeLocalization> assignmentAttachmentTypeLocalizations)
        {
            var trans = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var asgProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IAssignmentAttachmentTypeProcess>();
            var updateProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                var sequenceNumber = 0;

                trans.Call(x => x.BeginTransaction());

                foreach (var item in assignmentAttachmentTypeLocalizations)
                {
                    // A deleted localization is removed by its attachment type and language code
                    // pair.
                    if (item.Deleted)
                    {
                        asgProcess.Call(x => x.DeleteAssignmentAttachmentTypeLocalization(item.AssignmentAttachmentType, item.ThreeLetterLanguageCode));
                    }
                    else
                    {
                        // The tuple has no field names, so this order (language code, description,
                        // source, attachment type) is all that ties each value to its meaning in
                        // AddUpdateAssignmentAttachmentTypeLocalizationDownload.
                        var clientServiceSubTypeLocalization = new Tuple<String, String, String, String>(item.ThreeLetterLanguageCode
                                                                                                         , item.Description
                                                                                                         , item.Source
                                                                                                         , item.AssignmentAttachmentType);

                        asgProcess.Call(x => x.AddUpdateAssignmentAttachmentTypeLocalizationDownload(clientServiceSubTypeLocalization));
                    }

                    // Ends up as the sequence number of the last item enumerated, which is what
                    // the tracking record stores.
                    sequenceNumber = item.SequenceNumber;
                }

                // store last id received
                var lastSequenceUpdate = updateProcess.Call(x => x.GetByTypeAndServiceTool("AssignmentAttachmentTypeLocalization", null)).FirstOrDefault() ?? updateProcess.Call(x => x.InitializeDataUpdateTracking());
                // Reuses the existing tracking record or initializes a new one. DataType is set so
                // Start's lookup finds it under the same key.
                lastSequenceUpdate.DataType = "AssignmentAttachmentTypeLocalization";
                lastSequenceUpdate.SequenceNumber = sequenceNumber;

                updateProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                trans.Call(x => x.Commit());
            }
            catch
            {
                // Any failure rolls back the whole batch, including the tracking record, before
                // rethrowing through Get to Start.
                trans.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
