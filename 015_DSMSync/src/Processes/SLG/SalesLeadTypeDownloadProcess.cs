/*
 * Downloads sales lead types from the sales lead service in batches and stores them locally,
 * tracking progress under the data type "SalesLeadType". Start reads the last stored sequence
 * number and loops over Get, which requests the next batch after that number, saves it and reports
 * progress. Save writes each batch and its tracking update in one transaction, so a restarted
 * download resumes after the last committed batch.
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
    class SalesLeadTypeDownloadProcess : DSMSync.Processes.Data.DataProcessBase
    {
        #region Constructors

        public SalesLeadTypeDownloadProcess() : base(ServiceLifeStyle.NoCache)
        {
        }

        #endregion

        #region Public Properties

        public override string MessageKey
        {
            get
            {
                return TranslationDictionary.GetText("SYNC_SALESLEADTYPE") + " " +
                       TranslationDictionary.GetText("SYNC_DOWNLOAD");
            }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.SalesLeadTypeDownload; }
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// An empty list means this download does not wait on any other process.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get { return new List<ProcessTypes>(); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A zero count completes immediately with no database update. Otherwise UpdatedDatabase is
        /// set to true before any batch is fetched.
        /// </summary>
        public override void Start(int count)
        {
            UpdatedDatabase = false;

            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " +
                    TranslationDictionary.GetText("SYNC_SALESLEADTYPE") +
                    "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            UpdatedDatabase = true;
            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count +
                      " " + TranslationDictionary.GetText("SYNC_SALESLEADTYPE") + "(s)");

            var service = InitializeServiceClient<ISalesLeadService>();

            try
            {
                // With no stored tracking record, the first request uses sequence number 0.
                var lastSequence = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(
                    _ => _.GetByTypeAndServiceTool("SalesLeadType", null)).FirstOrDefault();

                var current = 0;

                var batchCount = 1;

                var sequenceNumber = lastSequence == null ? 0 : lastSequence.SequenceNumber;

                // batchCount starts at 1 so the first request always runs; after that, an empty
                // batch or a lost connection ends the loop.
                while (batchCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    batchCount = Get(current, count, ref sequenceNumber, service);

                    current += batchCount;

                    // A short batch means the server has no more items. For example, a count of
                    // 120 with a batch size of 100 makes two calls, returning 100 and then 20.
                    if (batchCount < BatchDownloadSize)
                        break;
                }

                // A lost connection is reported as an error and not as a completion.
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                }
                else
                {
                    OnCompleted(current + " " + TranslationDictionary.GetText("SYNC_SALESLEADTYPE") +
                                "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                }
            }
            catch (Exception ex)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") +
                        " " + TranslationDictionary.GetText("SYNC_SALESLEADTYPE") + "s", ex, true);
                // The exception is rethrown after OnError, so the failure still reaches the
                // caller.
                throw;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The current parameter is a copy used only for the progress message; the caller keeps its
        /// own running total from the returned batch size.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, ISalesLeadService service)
        {
            var data = service.GetSalesLeadTypes(sequenceNumber, BatchDownloadSize);

            if (data.Any())
            {
                Save(data);
                // The next request continues after the highest sequence number in this batch.
                sequenceNumber = data.Max(x => x.SequenceNumber);
                current += data.Count;
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " +
                    TranslationDictionary.GetText("SYNC_SALESLEADTYPE") + "(s)");
            }

            return data.Count;
        }

        /// <summary>
        /// Deleted types are removed by code, and the others are added or updated with their Custom
        /// flag. The sequence number of the last type enumerated is written to the tracking record
        /// before the commit.
        /// </summary>
        private void Save(IEnumerable<SalesLeadType> types)
        {
            var txnProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var slProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ISalesLeadTypeProcess>();
            var dutProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                var lastSequenceNumber = 0;

                txnProcess.Call(_ => _.BeginTransaction());

                foreach (var type in types)
                {
                    if (type.Deleted)
                        slProcess.Call(_ => _.DeleteFromSync(type.Code));
                    else
                        slProcess.Call(_ => _.AddUpdateFromSync(type.Code, type.Custom));
                    lastSequenceNumber = type.SequenceNumber;
                }

                // A new tracking record is initialised when none exists yet.
                var lastSequenceUpdate = dutProcess.Call(_ => _.GetByTypeAndServiceTool("SalesLeadType", null)).FirstOrDefault() ?? dutProcess.Call(_ => _.InitializeDataUpdateTracking());

                lastSequenceUpdate.DataType = "SalesLeadType";
                lastSequenceUpdate.SequenceNumber = lastSequenceNumber;

                dutProcess.Call(_ => _.SaveDataUpdateTracking(lastSequenceUpdate, true));

                txnProcess.Call(_ => _.Commit());
            }
            catch
            {
                // On any failure the whole batch, including the tracking update, is rolled back
                // and the exception is rethrown, so Get does not advance its sequence number.
                txnProcess.Call(_ => _.Rollback());
                throw;
            }
        }

        #endregion
    }
}
