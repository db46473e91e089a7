/*
 * Downloads sales lead type localizations from the sales lead service in batches and applies them
 * to the local store. Start reads the stored sequence number for "SalesLeadTypeLocalization". It
 * then calls Get repeatedly; each call fetches one batch from that number, hands it to Save and
 * advances the number to the batch's highest value. Save applies each deletion or add/update and
 * records a sequence number in the tracking record between one BeginTransaction and Commit, so a
 * batch and its resume point are kept or rolled back together. The loop ends on an empty or short
 * batch, or when the connection is lost.
 */
using BELDAVIK.Core;
using BELDAVIK.WPF.Core.Common;
using DSMSync.Processes.Data;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DSMSync.Processes.SLG
{
    internal class SalesLeadTypeLocalizationDownloadProcess : DataProcessBase
    {
        public override string MessageKey => TranslationDictionary.GetText("SYNC_SALESLEADTYPELOCALIZATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");

        public override ProcessTypes ProcessType => ProcessTypes.SalesLeadTypeLocalizationDownload;

        /// <summary>
        /// Declares sales lead type download as a prerequisite of this process; a new list is built
        /// on each access.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>()
        {
            ProcessTypes.SalesLeadTypeDownload
        };

        public override void Start(int count)
        {
            // we reset the update flag
            UpdatedDatabase = false;

            // A zero count completes at once without contacting the service, and UpdatedDatabase
            // stays false.
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_SALESLEADTYPELOCALIZATION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"));
                return;
            }

            // we set the update flag
            UpdatedDatabase = true;

            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_SALESLEADTYPELOCALIZATION") + "(s)");

            var service = InitializeServiceClient<ISalesLeadService>();

            try
            {
                // This is the resume point: with no tracking row yet, the sequence number falls
                // back to 0 and the first request starts from the beginning.
                var dataUpdate =
                    DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>()
                        .Call<IList<IDataUpdateTracking>>(x =>
                            x.GetByTypeAndServiceTool("SalesLeadTypeLocalization", null)).FirstOrDefault();
                var totalCount = 0;
                // Starts at 1 only so the while condition passes for the first batch.
                var nextResultsSize = 1;
                var sequenceNumber = dataUpdate?.SequenceNumber ?? 0;

                // count is the expected total used for progress; how many rows are fetched depends
                // on what the service returns.
                while (nextResultsSize > 0 && count > 0 && !DSMApplication.Service.Utilities.ServiceAccess.ConnectionLost)
                {
                    nextResultsSize = Get(totalCount, count, ref sequenceNumber, service);
                    totalCount += nextResultsSize;

                    // A batch smaller than BatchDownloadSize is taken as the last one. With a
                    // batch size of 100 and 250 pending rows, batches of 100, 100 and 50 are
                    // saved, and the loop stops after the third with totalCount 250.
                    if (nextResultsSize < BatchDownloadSize)
                    {
                        break;
                    }
                }

                // The loop also exits when the connection drops; batches already committed stay
                // saved, and the run is reported as an error rather than as completed.
                if (DSMApplication.Service.Utilities.ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                    return;
                }

                OnCompleted(totalCount + " " + TranslationDictionary.GetText("SYNC_SALESLEADTYPELOCALIZATION") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
            }
            catch (Exception e)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_SALESLEADTYPELOCALIZATION") + "s", e, true);
                // Rethrown after reporting so the caller also sees the failure.
                throw;
            }
        }

        private int Get(int current, int totalCount, ref int sequenceNumber, ISalesLeadService service)
        {
            var localizations = service.GetSalesLeadTypeLocalizations(sequenceNumber, BatchDownloadSize);
            if (localizations.Any())
            {
                Save(localizations);
                // Writing back through ref makes the next call request from the highest sequence
                // number of this batch.
                sequenceNumber = localizations.Max(x => x.SequenceNumber);
                current += localizations.Count;
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_SALESLEADTYPELOCALIZATION") + "(s)");
            }
            // An empty batch returns 0, which ends the caller's loop.
            return localizations.Count;
        }

        private void Save(IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.SalesLeadTypeLocalization> localizations)
        {
            var trans = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var service = DSMUtilities.Proxy.Current.Factory.CreateProxy<ISalesLeadTypeProcess>();
            var dataUpdateTrackingServ = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                var sequenceNumber = 0;

                trans.Call(x => x.BeginTransaction());

                // Deleted rows remove the localization for their entity code and language; all
                // other rows are added or updated with their description.
                foreach (var locale in localizations)
                {
                    if (locale.Deleted)
                    {
                        service.Call(x => x.DeleteLocalizationFromSync(locale.LocalizedEntityCode, locale.ThreeLetterLanguageCode));
                    }
                    else
                    {
                        service.Call(x => x.AddUpdateLocalizationFromSync(locale.LocalizedEntityCode, locale.Description, locale.ThreeLetterLanguageCode));
                    }
                    // Keeps the last item's sequence number, which becomes the stored resume
                    // point.
                    sequenceNumber = locale.SequenceNumber;
                }

                // Reuses the existing tracking record, or initializes one on the first sync.
                var lastSequenceUpdate = dataUpdateTrackingServ.Call(x => x.GetByTypeAndServiceTool("SalesLeadTypeLocalization", null)).FirstOrDefault() ?? dataUpdateTrackingServ.Call(x => x.InitializeDataUpdateTracking());

                lastSequenceUpdate.DataType = "SalesLeadTypeLocalization";
                lastSequenceUpdate.SequenceNumber = sequenceNumber;

                dataUpdateTrackingServ.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                trans.Call(x => x.Commit());
            }
            catch
            {
                // Any failure undoes the whole batch, including the tracking update, so the next
                // run starts again from the previous committed number.
                trans.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
