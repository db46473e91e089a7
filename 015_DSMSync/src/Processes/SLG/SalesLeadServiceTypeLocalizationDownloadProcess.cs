/*
 * Downloads sales lead service type localizations from the sales lead service in batches and
 * applies them to the local store. Start reads the stored tracking record for
 * "SalesLeadServiceTypeLocalization" to find where the last download stopped, then calls Get
 * repeatedly, each call fetching one batch after that sequence number. Save applies each batch
 * inside a single transaction together with the updated tracking record. The loop ends on a short
 * or empty batch or a lost connection, and progress, completion and errors are reported through
 * the base class events.
 */
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DSMSync.Processes.SLG
{
    class SalesLeadServiceTypeLocalizationDownloadProcess : DSMSync.Processes.Data.DataProcessBase
    {
        #region Constructors

        public SalesLeadServiceTypeLocalizationDownloadProcess() : base(ServiceLifeStyle.NoCache)
        {
        }

        #endregion

        #region Public Properties

        public override string MessageKey
        {
            get
            {
                return TranslationDictionary.GetText("SYNC_SALESLEADSERVICETYPELOCALIZATION") + " " +
                       TranslationDictionary.GetText("SYNC_DOWNLOAD");
            }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.SalesLeadServiceTypeLocalizationDownload; }
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// This process depends on the sales lead service type download.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get { return new List<ProcessTypes> { ProcessTypes.SalesLeadServiceTypeDownload }; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// UpdatedDatabase is cleared first so that a zero count reports no change; it is set only
        /// once a download is actually attempted. A negative count skips the early return, enters
        /// no loop iteration and reports zero items downloaded.
        /// </summary>
        public override void Start(int count)
        {
            UpdatedDatabase = false;

            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " +
                    TranslationDictionary.GetText("SYNC_SALESLEADSERVICETYPELOCALIZATION") +
                    "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            UpdatedDatabase = true;
            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count +
                      " " + TranslationDictionary.GetText("SYNC_SALESLEADSERVICETYPELOCALIZATION") + "(s)");

            var service = InitializeServiceClient<ISalesLeadService>();

            try
            {
                // A missing tracking record means nothing has been downloaded yet, so the download
                // starts from sequence number 0.
                var lastSequence = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(
                    _ => _.GetByTypeAndServiceTool("SalesLeadServiceTypeLocalization", null)).FirstOrDefault();

                var current = 0;

                // Seeded with 1 so the loop condition passes on the first pass; later it holds the
                // size of the last batch.
                var batchCount = 1;

                var sequenceNumber = lastSequence == null ? 0 : lastSequence.SequenceNumber;

                // An empty batch, a lost connection or a non-positive count each stop further
                // requests.
                while (batchCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    batchCount = Get(current, count, ref sequenceNumber, service);

                    current += batchCount;

                    // A batch smaller than the requested size is taken as the last one. For
                    // example, with a count of 250 and a batch size of 100, the batches are 100,
                    // 100 and 50, and the third ends the loop with current at 250.
                    if (batchCount < BatchDownloadSize)
                        break;
                }

                // A lost connection is reported as an error even when some batches were already
                // saved.
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                }
                else
                {
                    OnCompleted(current + " " + TranslationDictionary.GetText("SYNC_SALESLEADSERVICETYPELOCALIZATION") +
                                "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                }
            }
            catch (Exception ex)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") +
                        " " + TranslationDictionary.GetText("SYNC_SALESLEADSERVICETYPELOCALIZATION") + "s", ex, true);
                // The error is rethrown after being reported, so the caller still sees the
                // failure.
                throw;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns the size of the fetched batch and advances sequenceNumber so the next call
        /// requests items after it. The progress total is computed on the local copy of current,
        /// because Start adds the returned count itself.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, ISalesLeadService service)
        {
            var data = service.GetSalesLeadServiceTypeLocalizations(sequenceNumber, BatchDownloadSize);

            if (data.Any())
            {
                Save(data);
                // This runs only after Save returns, so a failed save leaves sequenceNumber
                // unchanged.
                sequenceNumber = data.Max(x => x.SequenceNumber);
                current += data.Count;
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " +
                    TranslationDictionary.GetText("SYNC_SALESLEADSERVICETYPELOCALIZATION") + "(s)");
            }

            return data.Count;
        }

        /// <summary>
        /// Deleted items are removed and the rest are added or updated. The tracking record is then
        /// set to the sequence number of the last item enumerated, all within one transaction.
        /// </summary>
        private void Save(IEnumerable<SalesLeadServiceTypeLocalization> localizations)
        {
            var txnProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var slProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ISalesLeadServiceTypeProcess>();
            var dutProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                var lastSequenceNumber = 0;

                txnProcess.Call(_ => _.BeginTransaction());

                foreach (var locale in localizations)
                {
                    if (locale.Deleted)
                        slProcess.Call(_ => _.DeleteLocalizationFromSync(locale.LocalizedEntityCode, locale.ThreeLetterLanguageCode));
                    else
                        slProcess.Call(_ => _.AddUpdateLocalizationFromSync(locale.LocalizedEntityCode, locale.Description, locale.ThreeLetterLanguageCode));
                    lastSequenceNumber = locale.SequenceNumber;
                }

                // If no tracking record exists yet, a new one is initialised and then saved.
                var lastSequenceUpdate = dutProcess.Call(_ => _.GetByTypeAndServiceTool("SalesLeadServiceTypeLocalization", null)).FirstOrDefault() ?? dutProcess.Call(_ => _.InitializeDataUpdateTracking());

                lastSequenceUpdate.DataType = "SalesLeadServiceTypeLocalization";
                lastSequenceUpdate.SequenceNumber = lastSequenceNumber;

                dutProcess.Call(_ => _.SaveDataUpdateTracking(lastSequenceUpdate, true));

                txnProcess.Call(_ => _.Commit());
            }
            catch
            {
                // Rolling back discards both the localization changes and the tracking update, so
                // the stored sequence never moves past data that was not applied.
                txnProcess.Call(_ => _.Rollback());
                throw;
            }
        }

        #endregion
    }
}
