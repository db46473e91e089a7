/*
 * Downloads customer signature reason records from the in-field automation service in batches and
 * applies them locally, resuming from the last stored sequence number. The process declares
 * assignment download as a prerequisite. Start reads the tracking record and loops over Get until
 * a short batch arrives or the connection is lost. Get fetches records after the current sequence
 * number and passes them to SaveCustomerSignatureReasons. That method deletes or adds each record
 * by code and stores the new sequence number in a single transaction.
 */
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Service.Proxy;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DSMSync.Processes.Data
{
    class CustomerSignatureReasonDownloadProcess : DataProcessBase
    {
        public CustomerSignatureReasonDownloadProcess() : base(ServiceLifeStyle.NoCache)
        {
        }

        public override string MessageKey
        {
            get
            {
                return TranslationDictionary.GetText("SYNC_CUSTOMERSIGNATUREREASON") + " " +
                           TranslationDictionary.GetText("SYNC_DOWNLOAD");
            }
        }

        public override ProcessTypes ProcessType
        {
            get
            {
                return ProcessTypes.CustomerSignatureReasonDownload;
            }
        }

        /// <summary>
        /// Lists AssignmentDownload as the one process type this process depends on.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                return new List<ProcessTypes> {ProcessTypes.AssignmentDownload};
            }
        }

        public override void Start(int count)
        {
            UpdatedDatabase = false;
            // A zero count completes at once with false and leaves UpdatedDatabase false. A
            // negative count gets past this check, skips the loop and completes with 0 downloaded.
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " "
                    + TranslationDictionary.GetText("SYNC_CUSTOMERSIGNATUREREASON") + "s "
                    + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }
            UpdatedDatabase = true;
            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " "
                      + count + " " + TranslationDictionary.GetText("SYNC_CUSTOMERSIGNATUREREASON") + "(s)");

            var service = InitializeServiceClient<VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts.IInFieldAutomationService>();
            try
            {
                // Looks up the tracking row for "CustomerSignatureReason"; if none exists,
                // downloading starts from sequence 0.
                var lastSequenceUpdate =
                        DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>()
                            .Call(x => x.GetByTypeAndServiceTool("CustomerSignatureReason", null)).FirstOrDefault();
                int itemsDownloaded = 0;
                // Starts at 1 so the while condition admits the first request.
                int itemsDownloadedSinceLastUpdate = 1;
                int currentVersion = lastSequenceUpdate?.SequenceNumber ?? 0;
                while (itemsDownloadedSinceLastUpdate > 0 && count > 0 &&
                       ServiceAccess.ConnectionLost == false)
                {
                    itemsDownloadedSinceLastUpdate = Get(itemsDownloaded, count, ref currentVersion, service);
                    itemsDownloaded = itemsDownloaded + itemsDownloadedSinceLastUpdate;
                    // The loop ends on a batch shorter than BatchDownloadSize. For example, with a
                    // batch size of 50 and count 120, the batches hold 50, 50 and 20, and the loop
                    // stops after the third with itemsDownloaded at 120. An empty batch returns 0
                    // and ends the loop too.
                    if (itemsDownloadedSinceLastUpdate < BatchDownloadSize)
                    {
                        break;
                    }
                }

                // A connection lost during the loop is reported as an error, even though earlier
                // batches stay committed.
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                }
                else
                {
                    OnCompleted(itemsDownloaded + " " + TranslationDictionary.GetText("SYNC_CUSTOMERSIGNATUREREASON") +
                                "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                }
            }
            catch (Exception ex)
            {
                // The failure is reported, then rethrown so the exception still reaches the
                // caller.
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " +
                        TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " +
                        TranslationDictionary.GetText("SYNC_CUSTOMERSIGNATUREREASON") + "s", ex, true);
                throw;
            }
        }

        /// <summary>
        /// current is a local copy used only for the progress message; the caller adds the return
        /// value to its own total. sequenceNumber is updated by ref to the batch's highest
        /// SequenceNumber whenever the batch is non-empty, so the next request continues from
        /// there.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts.IInFieldAutomationService service)
        {
            var CustomerSignatureReasons = service.GetCustomerSignatureReason(sequenceNumber, BatchDownloadSize);

            if (CustomerSignatureReasons.Any())
            {
                SaveCustomerSignatureReasons(CustomerSignatureReasons);
                sequenceNumber = CustomerSignatureReasons.Max(x => x.SequenceNumber);
                current += CustomerSignatureReasons.Count;
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " +
                                                current + "/" + totalCount + " " +
                                                TranslationDictionary.GetText("SYNC_CUSTOMERSIGNATUREREASON") + "(s)");
            }
            return CustomerSignatureReasons.Count;
        }

        /// <summary>
        /// Runs every delete or add for the batch and the tracking update in one transaction, so
        /// the stored sequence number never moves past data that was not written.
        /// </summary>
        private void SaveCustomerSignatureReasons(IEnumerable<CustomerSignatureReason> attachmentTypes)
        {
            var transactionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var customerSignatureReasonProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ICustomerSignatureReasonProcess>();
            var dataUpdateTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                int sequenceNumber = 0;
                transactionProcess.Call(x => x.BeginTransaction());

                foreach (var attachmentType in attachmentTypes)
                {
                    if (attachmentType.Deleted)
                    {
                        customerSignatureReasonProcess.Call(x => x.DeleteCustomerSignatureReason(attachmentType.Code));
                    }
                    else
                    {
                        // Only the record's Code is passed when adding or updating.
                        customerSignatureReasonProcess.Call(x => x.AddUpdateCustomerSignatureReasonDownload(attachmentType.Code));
                    }
                    // Ends as the SequenceNumber of the last record enumerated; this is the value
                    // written to the tracking row.
                    sequenceNumber = attachmentType.SequenceNumber;
                }


                // Updates the existing tracking row for this data type, or initialises a new one
                // on the first download.
                var lastSequenceUpdate =
                        dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("CustomerSignatureReason", null)).FirstOrDefault()
                        ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());

                lastSequenceUpdate.DataType = "CustomerSignatureReason";
                lastSequenceUpdate.SequenceNumber = sequenceNumber;

                dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                transactionProcess.Call(x => x.Commit());
            }
            catch
            {
                // Rolling back undoes this batch and its tracking update, so the next run requests
                // the same records again; the rethrow lets Start report the error.
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
