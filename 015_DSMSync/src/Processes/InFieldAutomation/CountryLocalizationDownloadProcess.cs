/*
 * Downloads country localizations from the in-field automation service in batches and writes them
 * to the local country data. Start takes the checkpoint from the local tracking record and loops
 * over Get until a batch comes back short or the connection drops. Each Get call saves its batch
 * through SaveCountryLocalizations and advances the checkpoint passed by reference. That method
 * commits the localizations and the updated tracking record in one transaction and rolls both back
 * on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

namespace DSMSync.Processes.InFieldAutomation
{
    public class CountryLocalizationDownloadProcess : DataProcessBase
    {
        public CountryLocalizationDownloadProcess()
            : base(ServiceLifeStyle.NoCache)
        {
        }

        #region DataProcessBase Overrides

        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_COUNTRYLOCALIZATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.CountryLocalizationDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            // The country download is declared as the process this one depends on.
            get { return new List<ProcessTypes> { ProcessTypes.CountryDownload }; }
        }

        public override void Start(int count)
        {
            // Reset before the count check so an empty run reports that nothing was written.
            UpdatedDatabase = false;

            if (count == 0)
            {
                // Nothing to fetch: reports completion with false and skips creating the service
                // client.
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_COUNTRYLOCALIZATION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            UpdatedDatabase = true;

            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_COUNTRYLOCALIZATION") + "(s)");

            IInFieldAutomationService service = InitializeServiceClient<IInFieldAutomationService>();
            try
            {
                //We must get the last sequence number downloaded for Country Localization 
                var lastSequence = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool("CountryLocalization", null)).FirstOrDefault(); //using this method because this is the convention the others use (for possibly rewriting the Down/Up header later)
                var previous = 0;
                // Starts at 1 only so the loop condition passes on the first check.
                var result = 1;
                // No tracking record means nothing has been downloaded yet, so the request starts
                // from 0.
                var lastSequenceNumber = lastSequence == null ? 0 : lastSequence.SequenceNumber;

                //Loop until call returns less then the batch size
                while (result > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    result = Get(previous, count, ref lastSequenceNumber, service);
                    previous += result;
                    // Stops after a short batch instead of asking again; for a batch size of 100
                    // and 230 pending, three requests return 100, 100 and 30.
                    if (result < BatchDownloadSize)
                        break;
                }

                // A dropped connection ends the loop early; committed batches remain and the
                // tracking record lets the next run continue from them.
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"));
                }
                else
                {
                    OnCompleted(previous + " " + TranslationDictionary.GetText("SYNC_COUNTRYLOCALIZATION") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"));
                }
            }
            catch (Exception ex)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_COUNTRYLOCALIZATION") + "s", ex);
                // Rethrown after the error is reported, so the exception still reaches the caller.
                throw;
            }
        }

       

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns how many localizations the service sent after sequenceNumber, capped at
        /// BatchDownloadSize, after saving them and moving sequenceNumber to the batch's maximum.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            IList<CountryLocalization> data = service.GetCountryLocalizations(sequenceNumber, BatchDownloadSize);
            if (data.Any())
            {
                SaveCountryLocalizations(data);
                // The highest sequence number in the batch becomes the starting point of the next
                // request in Start's loop.
                sequenceNumber = data.Max(x => x.SequenceNumber);
                current += data.Count;
                // Reports the cumulative total against the count given to Start, for example
                // 100/230 after the first batch.
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_COUNTRYLOCALIZATION") + "(s)");
            }
            return data.Count;
        }

        private void SaveCountryLocalizations(IEnumerable<CountryLocalization> localizations)
        {
            var transProcess = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var countryProcess = Proxy.Current.Factory.CreateProxy<ICountryProcess>();
            var dataUpdateTrackingProcess = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            try
            {
                var lastSequenceNumber = 0;

                transProcess.Call(x => x.BeginTransaction());

                foreach (var loc in localizations)
                {
                    // Each row is added or updated by country code, description and three-letter
                    // language code.
                    countryProcess.Call(x => x.AddUpdateLocalizationFromSync(loc.CountryCode, loc.Description, loc.ThreeLetterLanguageCode));
                    // Holds the last item's sequence number once the loop ends; this value, not
                    // the batch maximum, is what the tracking record stores.
                    lastSequenceNumber = loc.SequenceNumber;
                }

                //First try to get tracking from database, there should only be one if its initialized.
                var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("CountryLocalization", null)).FirstOrDefault();

                //If it doesnt exist, create it.
                if (lastSequenceUpdate == null)
                    lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());

                // Tagged on every save so a newly initialized record is found by the type lookup
                // above next time.
                lastSequenceUpdate.DataType = "CountryLocalization";
                lastSequenceUpdate.SequenceNumber = lastSequenceNumber;

                dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate));

                // Commit happens only after both the localizations and the checkpoint are written;
                // any exception before it triggers the rollback below.
                transProcess.Call(x => x.Commit());
            }
            catch
            {
                transProcess.Call(x => x.Rollback());
                throw;
            }

        }

        #endregion
    }
}
