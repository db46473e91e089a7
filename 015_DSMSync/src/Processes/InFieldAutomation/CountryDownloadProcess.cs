/*
 * Downloads country reference data from the in-field automation service in batches and stores it
 * locally. Start looks up the sequence number saved in the "Country" tracking record and calls Get
 * in a loop. Get fetches the countries after that number, passes them to SaveCountrys and advances
 * the number by reference. SaveCountrys writes a batch and its tracking record in one local
 * transaction, so the saved resume point only moves when a batch is saved.
 */
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DSMSync.Processes.InFieldAutomation
{
    public class CountryDownloadProcess : DataProcessBase
    {
        public CountryDownloadProcess()
            : base(ServiceLifeStyle.NoCache)
        {

        }

        #region DataProcessBase Members

        public override String MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_COUNTRY") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.CountryDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get { return new List<ProcessTypes>() { ProcessTypes.AssignmentDownload }; }
        }

        public override void Start(int count)
        {
            this.UpdatedDatabase = false;

            // Zero ends the run at once with UpdatedDatabase false. A negative count passes this
            // check but skips the loop and completes with 0 downloaded.
            if (count == 0)
            {
                this.OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_COUNTRY") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), this.UpdatedDatabase);
                return;
            }

            // Set before fetching, so it stays true even if the server returns nothing or the
            // download fails.
            this.UpdatedDatabase = true;
            this.OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count.ToString() + " " + TranslationDictionary.GetText("SYNC_COUNTRY") + "(s)");
            IInFieldAutomationService service = this.InitializeServiceClient<IInFieldAutomationService>();

            try
            {
                // With no tracking record yet, the download starts from sequence number 0.
                IDataUpdateTracking lastUpdate = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool("Country", null)).FirstOrDefault();

                var current = 0;
                var queryCount = 1;
                var sequenceNumber = lastUpdate == null ? 0 : lastUpdate.SequenceNumber;

                // queryCount starts at 1 just to enter the loop. With a batch size of 100 and 250
                // available, Get returns 100, 100, then 50, and that short batch ends the loop
                // with current at 250. If every batch is full, the loop ends on a call that
                // returns 0.
                while (queryCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    queryCount = this.Get(current, count, ref sequenceNumber, service);
                    current += queryCount;

                    if (queryCount < BatchDownloadSize)
                        break;
                }

                // A lost connection is reported as an error, not a completion, even when earlier
                // batches were already saved.
                if (ServiceAccess.ConnectionLost)
                    this.OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);

                else
                    this.OnCompleted(current.ToString() + " " + TranslationDictionary.GetText("SYNC_COUNTRY") + "(s) " +
                    TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
            }
            catch (Exception ex)
            {
                this.OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_COUNTRY") + "s", ex, true);
                throw;
            }
        }

        #endregion DataProcessBase Members

        #region Private Methods

        /// <summary>
        /// current is a copy, so adding the batch size here only feeds the progress text; Start
        /// keeps its own total from the return value. sequenceNumber ends as the highest
        /// SequenceNumber in the batch, which is where the next call resumes.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            var reponse = service.GetCountries(sequenceNumber, this.BatchDownloadSize);
            if (reponse.Any())
            {
                this.SaveCountrys(reponse);
                sequenceNumber = reponse.Max(x => x.SequenceNumber);

                current += reponse.Count;
                this.OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current.ToString() + "/" + totalCount.ToString() + " " + TranslationDictionary.GetText("SYNC_COUNTRY") + "(s)");
            }

            return reponse.Count;
        }

        /// <summary>
        /// The tracking record receives the SequenceNumber of the last country enumerated. On any
        /// exception the transaction is rolled back and the exception rethrown, leaving both the
        /// countries and the resume point unchanged.
        /// </summary>
        private void SaveCountrys(IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Country> countryes)
        {
            var transactionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var countryProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ICountryProcess>();
            var dataUpdatetrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                int sequenceNumber = 0;

                transactionProcess.Call(x => x.BeginTransaction());
                foreach (var country in countryes)
                {
                    var clientCountry = new Tuple<string, string>(country.Code, country.Description);
                    countryProcess.Call(x => x.AddUpdateCountryDownload(clientCountry));

                    sequenceNumber = country.SequenceNumber;
                }

                var lastSequenceUpdate = dataUpdatetrackingProcess.Call(x => x.GetByTypeAndServiceTool("Country", null)).FirstOrDefault() ?? dataUpdatetrackingProcess.Call(x => x.InitializeDataUpdateTracking());
                // Assigned each time so that a newly initialized record is tagged "Country" and is
                // found by Start's lookup on the next run.
                lastSequenceUpdate.DataType = "Country";
                lastSequenceUpdate.SequenceNumber = sequenceNumber;
                dataUpdatetrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));
                transactionProcess.Call(x => x.Commit());
            }
            catch
            {
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }

        #endregion Private Methods
    }
}
