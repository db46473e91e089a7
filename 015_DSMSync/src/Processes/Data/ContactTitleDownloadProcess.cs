/*
 * Downloads contact titles from the in-field automation service in batches keyed by sequence
 * number and applies them locally. Start reads the "ContactTitle" tracking record, then calls Get
 * repeatedly while full batches keep arriving. Get saves each non-empty batch through
 * SaveContactTitles, which deletes or adds/updates every title and stores the last sequence number
 * in one transaction. Get then advances the request sequence number to the batch maximum.
 * UpdatedDatabase records whether a download was attempted.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Castle.Core.Logging;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using BELDAVIK.WPF.Core.Common;

namespace DSMSync.Processes.Data
{
    class ContactTitleDownloadProcess : DataProcessBase
    {
        private readonly ILogger _logger;

        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_CONTACTTITLE") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ContactTitleDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get { return new List<ProcessTypes>(); }
        }

        public ContactTitleDownloadProcess(ILogger logger)
            :base(ServiceLifeStyle.Reuse)
        {
            _logger = logger;
        }

        public override void Start(int count)
        {
            // UpdatedDatabase is cleared first so a run with nothing to download reports no
            // database change; it is set to true before any data arrives, even if later batches
            // turn out empty.
            UpdatedDatabase = false;
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_CONTACTTITLE") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"));
                return;
            }
            UpdatedDatabase = true;
            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_CONTACTTITLE") + "(s)");

            var service = InitializeServiceClient<IInFieldAutomationService>();

            try
            {
                var dataUpdate = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>()
                    .Call(x => x.GetByTypeAndServiceTool("ContactTitle", null)).FirstOrDefault();
                var totalDownloaded = 0;
                var batchCount = 1;
                // Without a tracking record the download starts from sequence number 0.
                var sequenceNumber = dataUpdate?.SequenceNumber ?? 0;

                // Example with count 150 and BatchDownloadSize 100: a batch of 100 continues the
                // loop, then a batch of 50 is below the size and breaks it with totalDownloaded
                // 150.
                while ((batchCount > 0) && (count > 0) && (!ServiceAccess.ConnectionLost))
                {
                    batchCount = Get(totalDownloaded, count, ref sequenceNumber, service);
                    totalDownloaded += batchCount;

                    if (batchCount < BatchDownloadSize) //set it as complete if less than batch size
                        break;
                }

                if (ServiceAccess.ConnectionLost)
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                else
                    OnCompleted(totalDownloaded + " " + TranslationDictionary.GetText("SYNC_CONTACTTITLE") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
            }
            catch (Exception ex)
            {
                // Reported as an error and then rethrown to the caller.
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_CONTACTTITLE") + "s", ex, true);
                throw;
            }
        }

        /// <summary>
        /// sequenceNumber advances only for a non-empty batch; the next request starts from the
        /// highest sequence number in the batch, while SaveContactTitles stores the last item's
        /// number in the tracking record.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            var contactTitles = service.GetContactTitles(sequenceNumber, BatchDownloadSize);
            if (contactTitles.Any())
            {
                SaveContactTitles(contactTitles);
                sequenceNumber = contactTitles.Max(x => x.SequenceNumber);
                current += contactTitles.Count;
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_CONTACTTITLE") + "(s)");
            }
            return contactTitles.Count;
        }

        /// <summary>
        /// Deletions, additions, updates and the tracking write for one batch commit together or
        /// roll back together.
        /// </summary>
        private void SaveContactTitles(IEnumerable<ContactTitle> contactTitles)
        {
            var transactionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var contactTitleProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IContactTitleProcess>();
            var dataUpdateTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            try
            {
                var currentSeqNumber = 0;

                transactionProcess.Call(x => x.BeginTransaction());

                foreach (var contactTitle in contactTitles)
                {
                    // A deleted title is removed by its code; otherwise its text and suffix flag
                    // are added or updated under that code.
                    if (contactTitle.Deleted)
                    {
                        contactTitleProcess.Call(x => x.DeleteContactTitle(contactTitle.ContactTitleCode));
                    }
                    else
                    {
                        contactTitleProcess.Call(x => x.AddUpdateContactTitleDownload(
                            contactTitle.ContactTitleCode,
                            contactTitle.ContactTitleText,
                            contactTitle.IsSuffix));
                    }

                    currentSeqNumber = contactTitle.SequenceNumber;
                }

                // UPDATE LAST SEQUENCE NUMBER RECEIVED
                var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("ContactTitle", null)).FirstOrDefault()
                                         ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());

                // The record is either the existing one or a newly initialized one, so the data
                // type is set each time.
                lastSequenceUpdate.DataType = "ContactTitle";
                lastSequenceUpdate.SequenceNumber = currentSeqNumber;
                dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                transactionProcess.Call(x => x.Commit());
            }
            catch (Exception ex)
            {
                // The failure is logged, the transaction rolled back and the exception rethrown,
                // so Start's catch also reports it.
                _logger.Error("An error occurred processing ContactTitle data.", ex);

                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
