/*
 * Downloads assignment type localizations from the server service in batches of BatchDownloadSize
 * and applies them to the local store. Each localization is a description for one assignment type
 * in one three-letter language code. Start reads the saved sequence number for the
 * "AssignmentTypeLocalization" tracker and calls Get repeatedly. Get fetches records newer than
 * that number, hands them to SaveAssignmentTypeLocalizations, and moves the number forward. Each
 * batch and its tracker update are written in one transaction that rolls back on failure. The loop
 * stops on an empty or short batch or a lost connection.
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
    internal class AssignmentTypeLocalizationDownloadProcess : DataProcessBase
    {
        public override string MessageKey => $"{TranslationDictionary.GetText("SYNC_ASSIGNMENTTYPELOCALIZATION")} {TranslationDictionary.GetText("SYNC_DOWNLOAD")}";
        public override ProcessTypes ProcessType => ProcessTypes.AssignmentTypeLocalizationDownload;
        /// <summary>
        /// Each localization names an assignment type and a language code, and these are the two
        /// downloads listed as prerequisites.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies =>
            new List<ProcessTypes>() { ProcessTypes.LanguageDownload, ProcessTypes.AssignmentTypeDownload };

        public AssignmentTypeLocalizationDownloadProcess() : base(ServiceLifeStyle.NoCache)
        {
        }

        /// <summary>
        /// count is the expected number of localizations; it only drives the messages and progress
        /// total and, when 0 or negative, skips the download.
        /// </summary>
        public override void Start(int count)
        {
            // Stays false only for the zero-count early exit; any run that reaches the service is
            // reported as having updated the database.
            UpdatedDatabase = false;

            if (count == 0)
            {
                OnCompleted($"{TranslationDictionary.GetText("SYNC_NO")} {TranslationDictionary.GetText("SYNC_ASSIGNMENTTYPELOCALIZATION")}s {TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD")}", false);
                return;
            }
            UpdatedDatabase = true;

            OnStarted($"{TranslationDictionary.GetText("SYNC_DOWNLOADING")} {count.ToString()} {TranslationDictionary.GetText("SYNC_ASSIGNMENTTYPELOCALIZATION")}(s)");

            IInFieldAutomationService service = InitializeServiceClient<IInFieldAutomationService>();

            try
            {
                IDataUpdateTracking lastSequenceUpdate = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>()
                    .Call(x => x.GetByTypeAndServiceTool("AssignmentTypeLocalization", null)).FirstOrDefault();

                int currentCount = 0;
                // Starts at 1 so the first loop pass always runs.
                int localCount = 1;
                // Without a tracker row the download starts from sequence number 0.
                int sequenceNumber = lastSequenceUpdate?.SequenceNumber ?? 0;
                // count is fixed, so the count > 0 test only stops a negative count from fetching
                // anything.
                while (localCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    // The ref parameter carries the highest saved sequence number into the next
                    // request.
                    localCount = Get(currentCount, count, ref sequenceNumber, service);
                    currentCount += localCount;
                    // A short batch is taken as the last. With a batch size of 50 and 120
                    // localizations, passes return 50, 50 and 20, and the loop ends after the
                    // third with currentCount 120.
                    if (localCount < BatchDownloadSize)
                    {
                        break;
                    }
                }

                // The loop also exits on a lost connection; batches already committed stay saved,
                // but completion is not reported.
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"));
                    return;
                }

                OnCompleted($"{currentCount.ToString()} {TranslationDictionary.GetText("SYNC_ASSIGNMENTTYPELOCALIZATION")}(s) {TranslationDictionary.GetText("SYNC_DOWNLOADED")}");
            }
            catch (Exception exception)
            {
                OnError($"{TranslationDictionary.GetText("SYNC_ERROR")} {TranslationDictionary.GetText("SYNC_DOWNLOADING")} {TranslationDictionary.GetText("SYNC_ASSIGNMENTTYPELOCALIZATION")}s", exception);
                // Rethrown after reporting so the caller sees the failure as well.
                throw;
            }
        }

        /// <summary>
        /// current is passed by value and used only for the progress text; Start keeps the real
        /// running total from the return value.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            // Sends BatchDownloadSize as well as the sequence number; a batch shorter than that
            // ends Start's loop.
            IList<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.AssignmentTypeLocalization> serverAssignmentTypeLocalizations =
                service.GetAssignmentTypeLocalizations(sequenceNumber, BatchDownloadSize);

            if (serverAssignmentTypeLocalizations.Any())
            {
                //Save
                SaveAssignmentTypeLocalizations(serverAssignmentTypeLocalizations);

                // Taking the maximum keeps the next request after every record in this batch,
                // whatever their order.
                sequenceNumber = serverAssignmentTypeLocalizations.Max(x => x.SequenceNumber);
                current += serverAssignmentTypeLocalizations.Count;
                OnProgress(current, totalCount,
                    $"{TranslationDictionary.GetText("SYNC_DOWNLOADED")} {current.ToString()}/{totalCount.ToString()} {TranslationDictionary.GetText("SYNC_ASSIGNMENTTYPELOCALIZATION")}(s)");
            }
            return serverAssignmentTypeLocalizations.Count;
        }

        private void SaveAssignmentTypeLocalizations(IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.AssignmentTypeLocalization> assignmentTypeLocalizations)
        {
            IProxy<ITransactionProcess> transactionProxy = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            IProxy<IAssignmentTypeProcess> assignmentTypeProxy = Proxy.Current.Factory.CreateProxy<IAssignmentTypeProcess>();
            IProxy<IDataUpdateTrackingProcess> dataUpdateTrackingProxy =
                Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                // Never left at 0 in practice because Get passes only non-empty batches.
                int maxSequenceNumber = 0;

                //Transaction Start
                transactionProxy.Call(x => { x.BeginTransaction(); });

                // Items are applied one by one inside the open transaction; after the loop
                // maxSequenceNumber holds the last enumerated item's number.
                foreach (VALTEMEX.Server.DSM.Service.Contracts.DataContracts.AssignmentTypeLocalization assignmentTypeLocalization in assignmentTypeLocalizations)
                {
                    if (assignmentTypeLocalization.Deleted)
                    {
                        // Deletion is keyed by the pair of assignment type and language code.
                        assignmentTypeProxy.Call(x => x.DeleteAssignmentTypeLocalization(assignmentTypeLocalization.AssignmentType, assignmentTypeLocalization.ThreeLetterLanguageCode));
                    }
                    else
                    {
                        // The tuple order is language code, description, assignment type, and it
                        // is passed to AddUpdateAssignmentTypeLocalizationDownload as built.
                        Tuple<string, string, string> clientAssignmentTypeLocalization = new Tuple<string, string, string>(assignmentTypeLocalization.ThreeLetterLanguageCode,
                            assignmentTypeLocalization.Description, assignmentTypeLocalization.AssignmentType);

                        assignmentTypeProxy.Call(x =>
                            x.AddUpdateAssignmentTypeLocalizationDownload(clientAssignmentTypeLocalization));
                    }

                    //Update tracker
                    maxSequenceNumber = assignmentTypeLocalization.SequenceNumber;
                }

                // Reuses the tracker row or creates one on the first download, then saves it
                // inside the same transaction, so records and tracker commit together.
                IDataUpdateTracking lastSequenceUpdate = dataUpdateTrackingProxy.Call(x => x.GetByTypeAndServiceTool("AssignmentTypeLocalization", null)).FirstOrDefault()
                    ?? dataUpdateTrackingProxy.Call(x => x.InitializeDataUpdateTracking());
                lastSequenceUpdate.DataType = "AssignmentTypeLocalization";
                lastSequenceUpdate.SequenceNumber = maxSequenceNumber;
                dataUpdateTrackingProxy.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                //Transaction End
                transactionProxy.Call(x => { x.Commit(); });
            }
            catch
            {
                // Rolling back here undoes the whole batch, tracker included, before the exception
                // reaches Start.
                transactionProxy.Call(x => { x.Rollback(); });
                throw;
            }
        }


    }
}
