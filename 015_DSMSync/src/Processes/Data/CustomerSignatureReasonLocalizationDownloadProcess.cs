/*
 * Downloads customer signature reason localizations from the in-field automation service into the
 * local store in batches, resuming after the last sequence number saved for this data type. Start
 * reads that saved position, then calls Get repeatedly until a batch is shorter than
 * BatchDownloadSize or the connection is lost. Get fetches one batch and passes it to
 * SaveCustomerSignatureReasonLocalizations, then reports progress. Each batch's deletes, upserts
 * and the new position are written in one transaction. Started, progress, completed and error
 * events carry translated messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

namespace DSMSync.Processes.Data
{
    internal class CustomerSignatureReasonLocalizationDownloadProcess : DataProcessBase
    {
        public override string MessageKey => TranslationDictionary.GetText("SYNC_CUSTOMERSIGNATUREREASONLOCALIZATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.CustomerSignatureReasonLocalizationDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            // The language and signature reason downloads are listed as dependencies; each
            // localization carries a language code and a signature reason value.
            get { return new List<ProcessTypes> { ProcessTypes.LanguageDownload, ProcessTypes.CustomerSignatureReasonDownload }; }
        }

        public CustomerSignatureReasonLocalizationDownloadProcess()
            : base(ServiceLifeStyle.Recreate)
        {
        }

        public override void Start(int count)
        {
            // Reset first so a run with nothing to fetch reports that the database was not
            // changed.
            UpdatedDatabase = false;

            // With nothing to download, the run completes with false before any service client is
            // created.
            if (count == 0)
            {
                OnCompleted(
                    TranslationDictionary.GetText("SYNC_NO") + " " +
                    TranslationDictionary.GetText("SYNC_CUSTOMERSIGNATUREREASONLOCALIZATION") + "s " +
                    TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            UpdatedDatabase = true;

            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " +
                      TranslationDictionary.GetText("SYNC_CUSTOMERSIGNATUREREASONLOCALIZATION") + "(s)");

            var service = InitializeServiceClient<IInFieldAutomationService>();
            try
            {
                // The tracking record holds the highest sequence number already stored; with no
                // record the download starts from 0 and fetches everything.
                var lastSequenceUpdate = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool("CustomerSignatureReasonLocalization", null)).FirstOrDefault();

                var currentCount = 0;
                var batchCount = 1; // just to allow entry into the loop 
                var sequenceNumber = lastSequenceUpdate == null ? 0 : lastSequenceUpdate.SequenceNumber;
                // The loop also stops when the connection drops, which the check after the loop
                // turns into an error.
                while (batchCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    batchCount = Get(currentCount, count, ref sequenceNumber, service);
                    currentCount += batchCount;

                    // A batch shorter than the requested size means the server has no more rows.
                    // With a batch size of 100 and 250 pending rows, the batches are 100, 100 and
                    // 50, and the loop stops after the third with currentCount at 250.
                    if (batchCount < BatchDownloadSize)
                        break;
                }

                // A lost connection is reported as an error, not as a partial completion, even if
                // some batches were already committed.
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                }
                else
                {
                    OnCompleted(
                           currentCount + " " +
                           TranslationDictionary.GetText("SYNC_CUSTOMERSIGNATUREREASONLOCALIZATION") + "(s) " +
                           TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);

                }
            }
            catch (Exception ex)
            {
                // The error is reported and then rethrown, so the caller also sees the failure.
                OnError(
                    TranslationDictionary.GetText("SYNC_ERROR") + " " +
                    TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " +
                    TranslationDictionary.GetText("SYNC_CUSTOMERSIGNATUREREASONLOCALIZATION") + "s", ex, true);

                throw;
            }
        }

        /// <summary>
        /// Fetches up to BatchDownloadSize rows after sequenceNumber, saves them, and moves
        /// sequenceNumber forward through the ref parameter so the next call continues from there.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber,
            IInFieldAutomationService service)
        {
            var customerSignatureReasonLocalizations = service.GetCustomerSignatureReasonLocalizations(sequenceNumber, BatchDownloadSize);
            if (customerSignatureReasonLocalizations.Any())
            {
                SaveCustomerSignatureReasonLocalizations(customerSignatureReasonLocalizations);
                // Moving to the highest number in the batch makes the next request skip every row
                // just saved.
                sequenceNumber = customerSignatureReasonLocalizations.Max(x => x.SequenceNumber);
                // This only updates the local copy for the progress message; Start adds the
                // returned count to its own total.
                current = current + customerSignatureReasonLocalizations.Count;

                OnProgress(current, totalCount,
                             TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" +
                             totalCount + " " + TranslationDictionary.GetText("SYNC_CUSTOMERSIGNATUREREASONLOCALIZATION") + "(s)");
            }

            // An empty batch returns 0, which also ends the loop in Start.
            return customerSignatureReasonLocalizations.Count;
        }

        /// <summary>
        /// Applies one batch inside a single transaction and updates the tracking record in that
        /// same transaction, so the stored rows and the saved position stay in step.
        /// </summary>
        private void SaveCustomerSignatureReasonLocalizations(IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.CustomerSignatureReasonLocalization> list)
        {
            var transactionProcessProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var customerSignatureReasonProcessProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<ICustomerSignatureReasonProcess>();
            var dataUpdateTrackingProcessProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                // Ends as the last item's sequence number in list order; Get only calls this with
                // a non-empty batch.
                var lastSequenceNumber = 0;
                // start transaction                    
                transactionProcessProxy.Call(x => x.BeginTransaction());

                foreach (var item in list)
                {
                    if (item.Deleted)
                    {
                        // Deleted rows are removed by the pair of signature reason and language
                        // code.
                        customerSignatureReasonProcessProxy.Call(x => x.DeleteCustomerSignatureReasonLocalization(item.CustomerSignatureReason, item.ThreeLetterLanguageCode));
                    }
                    else
                    {
                        // Tuple order is language code, description, then signature reason.
                        var clientServiceSubTypeLocalization = new Tuple<string, string, string>(item.ThreeLetterLanguageCode, item.Description, item.CustomerSignatureReason);
                        var savedId = customerSignatureReasonProcessProxy.Call(x => x.AddUpdateCustomerSignatureReasonLocalizationDownload(clientServiceSubTypeLocalization));
                    }

                    lastSequenceNumber = item.SequenceNumber;
                }

                // The existing tracking record for this data type is reused; a new one is
                // initialized on the first download.
                var lastSequenceUpdate = dataUpdateTrackingProcessProxy.Call(x => x.GetByTypeAndServiceTool("CustomerSignatureReasonLocalization", null)).FirstOrDefault()
                                         ?? dataUpdateTrackingProcessProxy.Call(x => x.InitializeDataUpdateTracking());
                lastSequenceUpdate.DataType = "CustomerSignatureReasonLocalization";
                lastSequenceUpdate.SequenceNumber = lastSequenceNumber;
                dataUpdateTrackingProcessProxy.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                // end transaction
                transactionProcessProxy.Call(x => x.Commit());
            }
            catch
            {
                // Rollback undoes the batch and its position together, so the next run starts
                // again from the last committed sequence number.
                transactionProcessProxy.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
