/*
 * Downloads state and province localizations from the service in pages and writes them to the
 * local store. Start loops over Get, which fetches up to BatchDownloadSize records after the
 * stored sequence number. Get saves them through SaveStateProvinceLocalizations and moves the
 * sequence number to the page's highest value for the next request. Each page is saved in its own
 * transaction together with the StateProvinceLocalization tracking record, so a failed page rolls
 * back without losing earlier pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Logging;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;

namespace DSMSync.Processes.InFieldAutomation
{
    public class StateProvinceLocalizationDownloadProcess : DataProcessBase
    {
        private readonly ILogger logger;

        public override string MessageKey => 
                TranslationDictionary.GetText("SYNC_STATEPROVINCELOCALIZATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");

        public override ProcessTypes ProcessType => ProcessTypes.StateProvinceLocalizationDownload;

        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>()
                                                                      {
                                                                          ProcessTypes.StateProvinceDownload
                                                                      };

        public StateProvinceLocalizationDownloadProcess(ILogger logger)
            :base(ServiceLifeStyle.NoCache)
        {
            this.logger = logger;
        }

        public override void Start(int count)
        {
            UpdatedDatabase = false;
            // With a count of zero nothing is requested, and the process completes with no
            // database update reported.
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_STATEPROVINCELOCALIZATION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            UpdatedDatabase = true;
            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_STATEPROVINCELOCALIZATION") + "(s)");
            var service = InitializeServiceClient<IInFieldAutomationService>();
            try
            {
                var lastUpdateRecord = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(
                    x => x.GetByTypeAndServiceTool(SyncProcess.StateProvinceLocalization.ToString(), null)).FirstOrDefault();

                var current = 0;
                var batchDownload = 1;
                // Paging cursor passed to every request; it is 0 when no tracking record exists.
                var sequenceNumber = lastUpdateRecord?.SequenceNumber ?? 0;

                // count does not change inside the loop, so this test only stops a negative count,
                // which completes with 0 downloaded. Otherwise the loop ends on an empty page, a
                // short page or a lost connection.
                while (batchDownload > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    batchDownload = Get(current, count, ref sequenceNumber, service);
                    current += batchDownload;
                    // A page smaller than BatchDownloadSize is the last one. With a batch size of
                    // 500 and 1200 records, pages of 500, 500 and 200 are fetched and current ends
                    // at 1200. With exactly 1000 records, a third request returns 0 and the loop
                    // condition ends it.
                    if (batchDownload < BatchDownloadSize)
                        break;
                }
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null);
                }
                else
                {
                    OnCompleted(current + " " + TranslationDictionary.GetText("SYNC_STATEPROVINCELOCALIZATION") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                }
            }
            catch (Exception error)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_STATEPROVINCELOCALIZATION") + "s", error);
                // The error is reported and then rethrown to the caller; pages already committed
                // stay saved.
                throw;
            }
        }

        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            var serviceStateProvinceLocalizations =
                service.GetStateProvinceLocalizations(sequenceNumber, BatchDownloadSize);

            // An empty page saves nothing and leaves sequenceNumber unchanged.
            if (serviceStateProvinceLocalizations.Any())
            {
                SaveStateProvinceLocalizations(serviceStateProvinceLocalizations);
                // The highest sequence number in this page becomes the cursor for the next
                // request.
                sequenceNumber = serviceStateProvinceLocalizations.Max(x => x.SequenceNumber);
                current += serviceStateProvinceLocalizations.Count;
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_STATEPROVINCELOCALIZATION") + "(s)");
            }

            return serviceStateProvinceLocalizations.Count;
        }

        private void SaveStateProvinceLocalizations(IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.StateProvinceLocalization> localizations)
        {
            var transProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var stateProvinceProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IStateProvinceProcess>();
            var updateProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            // Declared outside the loop so the inner catch can log the codes of the record that
            // failed.
            var provinceCode = string.Empty;
            var languageCode = string.Empty;
            var countryCode = String.Empty;
            var description = String.Empty;
            try
            {
                var maxSequenceNumber = 0;
                transProxy.Call(x => x.BeginTransaction());
                foreach (var localization in localizations)
                {
                    provinceCode = localization.StateProvinceCode;
                    languageCode = localization.ThreeLetterLanguageCode;
                    countryCode = localization.CountryCode;
                    description = localization.Description;
                    try
                    {
                        stateProvinceProcess.Call(
                            x =>
                            x.AddUpdateLocalizationFromSync(provinceCode, countryCode, description, languageCode)
                            );
                        // Assigned rather than compared, so it ends as the last record's sequence
                        // number, which is the value the tracking record stores.
                        maxSequenceNumber = localization.SequenceNumber;
                    }
                    catch (Exception)
                    {
                        // Logs the server codes of the failing record, then rethrows so the outer
                        // catch rolls back the whole page.
                        logger.Error("An error occurred processing StateProvinceLocalization data. Server Country Code: " + countryCode + ", Server StateProvince Code: " + provinceCode + ", Server Language Code: " + languageCode);
                        throw;
                    }
                }

                // Reuses the existing tracking record, or initializes a new one when none exists.
                var lastSequenceUpdate = updateProcess.Call(x => x.GetByTypeAndServiceTool(SyncProcess.StateProvinceLocalization.ToString(), null)).FirstOrDefault();
                lastSequenceUpdate = lastSequenceUpdate ?? updateProcess.Call(x => x.InitializeDataUpdateTracking());
                lastSequenceUpdate.DataType = SyncProcess.StateProvinceLocalization.ToString();
                lastSequenceUpdate.SequenceNumber = maxSequenceNumber;
                // Saved in the same transaction as the data, so the stored cursor and the saved
                // localizations commit or roll back together.
                updateProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                transProxy.Call(x => x.Commit());
            }
            catch
            {
                transProxy.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
