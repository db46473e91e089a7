/*
 * Downloads state and province reference data from the in-field automation service batch by batch
 * and saves it locally, following the same flow as the country download. Start reads the
 * "StateProvince" tracking record to find where to resume. It then calls Get until a short or
 * empty batch arrives, the connection drops or an exception occurs. Get asks the service for rows
 * after the current sequence number and hands them to SaveStateProvinces, which upserts them and
 * updates the tracking record in one transaction.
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
    public class StateProvinceDownloadProcess : DataProcessBase
    {
        public StateProvinceDownloadProcess()
            : base(ServiceLifeStyle.NoCache)
        {

        }

        #region DataProcessBase Members

        public override String MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_STATEPROVINCE") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.StateProvinceDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            // Depends on CountryDownload; each saved row carries a country value.
            get { return new List<ProcessTypes>() { ProcessTypes.CountryDownload }; }
        }

        public override void Start(int count)
        {
            this.UpdatedDatabase = false;

            // With zero, nothing is fetched and UpdatedDatabase stays false. Only exactly zero
            // takes this path, since a negative count falls through and the loop never runs.
            if (count == 0)
            {
                this.OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_STATEPROVINCE") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), this.UpdatedDatabase);
                return;
            }

            // Marked true before anything is fetched, so it remains true if the service returns no
            // rows or a call throws.
            this.UpdatedDatabase = true;
            this.OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count.ToString() + " " + TranslationDictionary.GetText("SYNC_STATEPROVINCE") + "(s)");
            IInFieldAutomationService service = this.InitializeServiceClient<IInFieldAutomationService>();

            try
            {
                IDataUpdateTracking lastUpdate = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool("StateProvince", null)).FirstOrDefault();

                var current = 0;
                var queryCount = 1;
                // A missing tracking record means a first download from sequence number 0.
                var sequenceNumber = lastUpdate == null ? 0 : lastUpdate.SequenceNumber;

                // Each pass adds the returned batch size to current. A batch smaller than
                // BatchDownloadSize ends the loop. An exactly full final batch costs one more
                // call, which returns 0 and fails the loop condition.
                while (queryCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    queryCount = this.Get(current, count, ref sequenceNumber, service);
                    current += queryCount;

                    if (queryCount < BatchDownloadSize)
                        break;
                }

                // Some batches may already be committed when this error is raised, and their
                // tracking record lets the next run continue after them.
                if (ServiceAccess.ConnectionLost)
                    this.OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);

                else
                    this.OnCompleted(current.ToString() + " " + TranslationDictionary.GetText("SYNC_STATEPROVINCE") + "(s) " +
                    TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
            }
            catch (Exception ex)
            {
                // Logged through OnError and rethrown to the caller.
                this.OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_STATEPROVINCE") + "s", ex, true);
                throw;
            }
        }

        #endregion DataProcessBase Members

        #region Private Methods

        /// <summary>
        /// Returns the batch size. The current parameter is local, so the sum here is only used for
        /// the progress text, for example 200/250 after a second batch of 100. sequenceNumber is
        /// set to the batch's highest SequenceNumber for the next request.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            var reponse = service.GetStateProvinces(sequenceNumber, this.BatchDownloadSize);
            if (reponse.Any())
            {
                this.SaveStateProvinces(reponse);
                sequenceNumber = reponse.Max(x => x.SequenceNumber);

                current += reponse.Count;
                this.OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current.ToString() + "/" + totalCount.ToString() + " " + TranslationDictionary.GetText("SYNC_STATEPROVINCE") + "(s)");
            }

            return reponse.Count;
        }

        /// <summary>
        /// Each row is upserted as a code, description and country triple. The tracking value
        /// written is the SequenceNumber of the last row enumerated. A failure anywhere rolls back
        /// the rows together with the tracking update before rethrowing.
        /// </summary>
        private void SaveStateProvinces(IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.StateProvince> stateProvincees)
        {
            var transactionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var stateProvinceProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IStateProvinceProcess>();
            var dataUpdatetrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                int sequenceNumber = 0;

                transactionProcess.Call(x => x.BeginTransaction());
                foreach (var stateProvince in stateProvincees)
                {
                    var clientStateProvince = new Tuple<string, string, string>(stateProvince.Code, stateProvince.Description, stateProvince.Country);
                    stateProvinceProcess.Call(x => x.AddUpdateStateProvinceDownload(clientStateProvince));

                    sequenceNumber = stateProvince.SequenceNumber;
                }

                var lastSequenceUpdate = dataUpdatetrackingProcess.Call(x => x.GetByTypeAndServiceTool("StateProvince", null)).FirstOrDefault() ?? dataUpdatetrackingProcess.Call(x => x.InitializeDataUpdateTracking());
                // Needed for a record just created by InitializeDataUpdateTracking, so that
                // Start's lookup by "StateProvince" finds it.
                lastSequenceUpdate.DataType = "StateProvince";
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
