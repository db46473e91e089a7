/*
 * Downloads service sub-status localization records in batches ordered by sequence number and
 * writes them to the local store, tracking the last stored sequence number so later runs resume
 * after it. Start reads the tracked number and loops over Get, which fetches one batch of up to
 * BatchDownloadSize records and saves it through SaveServiceSubStatusLocalizations. The records
 * and the tracking update for a batch are committed in one transaction and rolled back together on
 * failure. Outcomes are reported with translated text through OnStarted, OnProgress, OnCompleted
 * and OnError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DSMApplication.Service.Utilities;
using static DSMUtilities.Proxy;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using BELDAVIK.WPF.Core.Common;

namespace DSMSync.Processes.Data
{
    internal class ServiceSubStatusLocalizationDownloadProcess : DataProcessBase
    {
        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_SUBSTATUSLOCALIZATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ServiceSubStatusLocalizationDownload; }
        }

        /// <summary>
        /// The only dependency listed is the sub-status download itself.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                return new List<ProcessTypes>
                {
                    ProcessTypes.ServiceSubStatusDownload,
                };
            }
        }

        public override void Start(int count)
        {
            UpdatedDatabase = false;
            // A count of zero finishes at once and leaves UpdatedDatabase false.
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_SUBSTATUSLOCALIZATION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
            }
            else
            {
                UpdatedDatabase = true;
                OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_SUBSTATUSLOCALIZATION") + "(s)");
                var service = InitializeServiceClient<IInFieldAutomationService>();

                try
                {
                    var dataUpdateTrackingProcess = Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
                    var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("ServiceSubStatusLocalization", null)).FirstOrDefault();

                    var current = 0;
                    var nextCount = 1;
                    // Resumes after the tracked sequence number, or starts from 0 when no tracking
                    // row exists yet.
                    var sequenceNumber = lastSequenceUpdate?.SequenceNumber ?? 0;

                    while (nextCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                    {
                        nextCount = Get(current, count, ref sequenceNumber, service);
                        current += nextCount;
                        // A short batch ends the loop. For example, with BatchDownloadSize 100,
                        // batches of 100 and then 37 give two passes and a final current of 137.
                        if (nextCount < BatchDownloadSize)
                            break;
                    }
                    if (ServiceAccess.ConnectionLost)
                        OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                    else
                        OnCompleted(current + " " + TranslationDictionary.GetText("SYNC_SUBSTATUSLOCALIZATION") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                }
                catch (Exception ex)
                {
                    OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_SUBSTATUSLOCALIZATION") + "s", ex, true);
                    throw;
                }
            }
        }

        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            // Asks for at most BatchDownloadSize records after sequenceNumber, so a full batch
            // means more may follow.
            var serviceSubStatusLocalizations = service.GetServiceSubStatusLocalizations(sequenceNumber, BatchDownloadSize);
            if (serviceSubStatusLocalizations.Any())
            {
                SaveServiceSubStatusLocalizations(serviceSubStatusLocalizations);
                // Takes the batch maximum, cast to int, as the point after which the next request
                // starts.
                sequenceNumber = (int)serviceSubStatusLocalizations.Max(x => x.SequenceNumber);
                current += serviceSubStatusLocalizations.Count;
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_SUBSTATUSLOCALIZATION") + "(s)");
            }
            // Zero when nothing was returned, which ends the loop in Start.
            return serviceSubStatusLocalizations.Count;
        }

        private void SaveServiceSubStatusLocalizations(IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.ServiceSubStatusLocalization> serviceSubStatusLocalizations)
        {
            var transactionProcess = Current.Factory.CreateProxy<ITransactionProcess>();
            var serviceSubStatusProcess = Current.Factory.CreateProxy<IServiceSubStatusProcess>();
            var dataUpdateTrackingProcess = Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            try
            {
                var sequenceNumber = 0;
                transactionProcess.Call(x => x.BeginTransaction());
                foreach (var serviceSubStatusLocalization in serviceSubStatusLocalizations)
                {
                    // A deleted record is removed by sub-status key and three-letter language
                    // code.
                    if (serviceSubStatusLocalization.Deleted)
                    {
                        serviceSubStatusProcess.Call(x => x.DeleteServiceSubStatusLocalization(serviceSubStatusLocalization.ServiceSubStatus, serviceSubStatusLocalization.ThreeLetterLanguageCode));
                    }
                    else
                    {
                        // Tuple order is language code, description, sub-status key.
                        var clientServiceSubStatusLocalization = new Tuple<string, string, string>(
                            serviceSubStatusLocalization.ThreeLetterLanguageCode,
                            serviceSubStatusLocalization.Description,
                            serviceSubStatusLocalization.ServiceSubStatus);
                        serviceSubStatusProcess.Call(x => x.AddUpdateServiceServiceSubStatusLocalizationDownload(clientServiceSubStatusLocalization));
                    }
                    // The tracked value comes from the last record iterated, so it equals the
                    // maximum in Get only when records arrive in ascending order.
                    sequenceNumber = (int)serviceSubStatusLocalization.SequenceNumber;
                }
                // Reuses the existing tracking row, or creates one on the first download.
                var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("ServiceSubStatusLocalization", null)).FirstOrDefault() ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());
                lastSequenceUpdate.DataType = "ServiceSubStatusLocalization";
                lastSequenceUpdate.SequenceNumber = sequenceNumber;
                dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));
                transactionProcess.Call(x => x.Commit());
            }
            catch
            {
                // Rolls back the records and the tracking update together, then rethrows so that
                // Start reports the error.
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }

        public ServiceSubStatusLocalizationDownloadProcess()
            : base(ServiceLifeStyle.NoCache)
        {
        }
    }
}
