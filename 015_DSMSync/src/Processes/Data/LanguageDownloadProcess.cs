/*
 * Downloads language records from the remote language service in batches and stores them locally.
 * It resumes from the sequence number kept in the "Language" data update tracking record. Start
 * reads that number, then calls Get repeatedly; each Get fetches one batch starting from the
 * current number, passes it to SaveLanguages and moves the number forward to the batch maximum.
 * SaveLanguages writes the batch and the new tracking position in one transaction, so a failed
 * batch does not advance the stored position. Errors are reported through OnError and then
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using MediatR;
using DSMApplication.Service.Utilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts;
using VALTEMEX.Service.Proxy;
using DSMUtilities;

namespace DSMSync.Processes.Data
{
    class LanguageDownloadProcess : DataProcessBase
    {
        public LanguageDownloadProcess() : base(ServiceLifeStyle.NoCache)
        {
        }

        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_LANGUAGE") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.LanguageDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            // No other process has to run first; a new empty list is built on every read.
            get { return new List<ProcessTypes>(); }
        }

        public override void Start(int count)
        {
            // Reset first so a zero count reports no database change; it is set true only once a
            // download is attempted.
            UpdatedDatabase = false;
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_LANGUAGE") + "s " +
                    TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            UpdatedDatabase = true;
            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_LANGUAGE") + "(s)");

            var service = InitializeServiceClient<ILanguageService>();
            try
            {
                var lastSequenceUpdate = Proxy.Current.Factory
                    .CreateProxy<IDataUpdateTrackingProcess>()
                    .Call(x => x.GetByTypeAndServiceTool("Language", null))
                    .FirstOrDefault();

                int current = 0;
                // Starts at 1 only so the loop body runs at least once.
                int batchCount = 1;

                // Downloading starts from sequence number 0 when no tracking record exists yet.
                int sequenceNumber = lastSequenceUpdate?.SequenceNumber ?? 0;
                // The loop ends on an empty batch, a short batch or a lost connection, and a
                // negative count skips it and reports zero downloaded. Example: with a batch size
                // of 100 and 250 pending, batches return 100, 100 and 50, and the 50 ends the loop
                // with current at 250.
                while (batchCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    batchCount = Get(current, count, ref sequenceNumber, service);
                    current += batchCount;
                    if (batchCount < BatchDownloadSize) break;
                }
                // A lost connection is reported as an error with no exception and is not thrown,
                // even if earlier batches were already saved.
                if( ServiceAccess.ConnectionLost )
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                else
                    OnCompleted( current.ToString() + " " + TranslationDictionary.GetText("SYNC_LANGUAGE") + "(s) " +
                                TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
            }
            catch (Exception exc)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " +
                    TranslationDictionary.GetText("SYNC_LANGUAGE") + "s", exc, true);
                // The caller also sees the failure, including one already rolled back inside
                // SaveLanguages.
                throw;
            }
        }

        /// <summary>
        /// current is passed by value and only feeds the progress text, while Start adds the
        /// returned count to its own total. sequenceNumber is advanced to the highest number in the
        /// batch so the next call asks from there.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, ILanguageService service)
        {
            var languages = service.GetLanguages(sequenceNumber, BatchDownloadSize);
            // An empty batch is not saved and returns 0, which stops Start's loop.
            if (languages.Any())
            {
                SaveLanguages(languages);
                sequenceNumber = languages.Max(x => x.SequenceNumber);
                current += languages.Count;
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " +
                    TranslationDictionary.GetText("SYNC_LANGUAGE") + "(s)");
            }
            return languages.Count;
        }

        private void SaveLanguages(IEnumerable<Language> languages)
        {
            var transactionProcess = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var languageProcess = Proxy.Current.Factory.CreateProxy<ILanguageProcess>();            
            var dataUpdateTrackingProcess = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            try
            {
                // Stays 0 for an empty sequence; otherwise it ends as the number of the last item
                // in the order received, and that value is stored.
                int lastSequenceNumber = 0;
                transactionProcess.Call(x => x.BeginTransaction());
                foreach (var language in languages)
                {
                    var clientLanguage = new Tuple<string, string, string>(
                        language.ThreeLetterLanguageCode, language.TwoLetterLanguageCode, language.Description
                        );
                    languageProcess.Call(x => x.AddUpdateLanguageDownload(clientLanguage));
                    lastSequenceNumber = language.SequenceNumber;                    
                }

                // A new tracking record is initialized when none exists for "Language", so the
                // first run still stores its position.
                var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("Language", null))
                                             .FirstOrDefault() ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());
                lastSequenceUpdate.DataType = "Language";
                lastSequenceUpdate.SequenceNumber = lastSequenceNumber;
                dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                // The languages and the tracking position commit together, so the stored position
                // stays in step with the saved data.
                transactionProcess.Call(x => x.Commit());
            }
            catch
            {
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
