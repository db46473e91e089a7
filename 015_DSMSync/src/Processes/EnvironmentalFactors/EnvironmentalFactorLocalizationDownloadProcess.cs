/*
 * Downloads localized descriptions of environmental factors page by page and writes them to the
 * local store. Each page is applied inside one transaction together with its own sequence
 * checkpoint. The process declares language and environmental factor downloads as dependencies,
 * because each row is keyed by a factor code and a three-letter language code. Start reads the
 * "EnvironmentalFactorLocalization" checkpoint, calls Get with that sequence and
 * BatchDownloadSize, and after every full page reads the checkpoint back before asking for more.
 * Get fetches and saves the page and raises progress, while Start reports start, completion, lost
 * connection or error through the base class and logs each step with one correlation ID.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.InFieldAutomation.SyncService.Models;
using VALTEMEX.Service.Proxy;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Castle.Core.Logging;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMUtilities;

namespace DSMSync.Processes.EnvironmentalFactors
{
    /// <summary>
    /// Process to download environmental factors localizations
    /// </summary>
    /// <seealso cref="DSMSync.Processes.Data.DataProcessBase" />
    internal class EnvironmentalFactorLocalizationDownloadProcess : Data.DataProcessBase
    {
        #region Variables

        /// <summary>
        /// The environmental factor synchronize service
        /// </summary>
        private readonly Lazy<IEnvironmentalFactorSyncService> _efSyncService;

        /// <summary>
        /// The logger
        /// </summary>
        private readonly Lazy<ILogger> _logger;

        /// <summary>
        /// Service and logger are resolved lazily from the service locator, so nothing is looked up
        /// until Start first reads them.
        /// </summary>
        public EnvironmentalFactorLocalizationDownloadProcess()
        {
            _efSyncService = new Lazy<IEnvironmentalFactorSyncService>(() => Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IEnvironmentalFactorSyncService>());
            _logger = new Lazy<ILogger>(() => Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>());
        }

        #endregion

        #region Process Overrides

        /// <summary>
        /// Gets the message key.
        /// </summary>
        /// <value>
        /// The message key.
        /// </value>
        public override string MessageKey => TranslationDictionary.GetText("SYNC_ENVIRONMENTALFACTORLOCALIZATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");

        /// <summary>
        /// Gets the type of the process.
        /// </summary>
        /// <value>
        /// The type of the process.
        /// </value>
        public override ProcessTypes ProcessType => ProcessTypes.EnvironmentalFactorsLocalizationDownload;

        /// <summary>
        /// Gets the process dependencies.
        /// </summary>
        /// <value>
        /// The process dependencies.
        /// </value>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>{ ProcessTypes.LanguageDownload, ProcessTypes.EnvironmentalFactorsDownload };

        /// <summary>
        /// Starts the get process.
        /// </summary>
        /// <param name="count">The count.</param>
        public override void Start(int count)
        {
            // Tags every log entry of this run and each request sent to the sync service.
            var correlationId = Guid.NewGuid().ToString();
            // Stays false when there is nothing to fetch; it is raised below before any server
            // call.
            UpdatedDatabase = false;
            // A count of zero completes at once without contacting the server.
            if (count == 0)
            {
                var message = TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_ENVIRONMENTALFACTORLOCALIZATION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD");
                OnCompleted(message, false);
                _logger.Value.Info($"{correlationId}: {message}");
                return;
            }

            // Set before downloading, so a failed or interrupted run still reports that the
            // database may have changed.
            UpdatedDatabase = true;
            var startedMessage = $"{TranslationDictionary.GetText("SYNC_DOWNLOADING")} {count} {TranslationDictionary.GetText("SYNC_ENVIRONMENTALFACTORLOCALIZATION")}(s)";
            OnStarted(startedMessage);
            _logger.Value.Info($"{correlationId}: {startedMessage}");
            try
            {
                // This proxy is reused for every checkpoint read in this run; Save creates its own
                // proxies for writing.
                var dataUpdateTrackingProcess = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
                var efSequence = (
                    dataUpdateTrackingProcess
                        .Call(x => x.GetByTypeAndServiceTool("EnvironmentalFactorLocalization", null)))
                    .FirstOrDefault();
                var current = 0;
                // Starts at 1 only so that the loop runs at least once.
                var downloaded = 1;
                var sequence = efSequence == null ? 0 : efSequence.SequenceNumber;
                // Ends on an empty page or a lost connection; the connection flag is read before
                // each request.
                while (downloaded > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    // The batch size is passed to the server here, so a full page has exactly
                    // BatchDownloadSize items. .Result blocks, and any failure arrives wrapped in
                    // an AggregateException.
                    downloaded = Get(current, count, sequence, BatchDownloadSize, correlationId, _efSyncService.Value).Result;
                    current += downloaded;
                    // A page smaller than the batch ends the loop: with a batch of 50, pages of 50
                    // then 12 end with current = 62 and no third request.
                    if (downloaded < BatchDownloadSize) break;
                    // Reaching this line means a non-empty page was just saved, so Save has
                    // written the tracking row; its sequence, that of the page's last item, is
                    // where the next request starts.
                    efSequence = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("EnvironmentalFactorLocalization", null)).FirstOrDefault();
                    sequence = efSequence.SequenceNumber;
                }

                // Lost connection is reported as an error and the listeners are cleaned, but no
                // exception is thrown; committed pages remain.
                if (ServiceAccess.ConnectionLost)
                {
                    var message = TranslationDictionary.GetText("SYNC_CONNECTIONLOST");
                    OnError(message, cleanListeners: true);
                    _logger.Value.Error($"{correlationId}: {message}");
                }
                else
                {
                    // Uses current, the number actually applied, and not the requested count.
                    var message = string.Format("{0} {1}(s) {2}",
                        current, TranslationDictionary.GetText("SYNC_ENVIRONMENTALFACTORLOCALIZATION"), TranslationDictionary.GetText("SYNC_DOWNLOADED"));
                    OnCompleted(message);
                    _logger.Value.Info($"{correlationId}: {message}");
                }
            }
            catch (Exception e)
            {
                // Reports, logs and rethrows; pages committed before the failure are not undone.
                var message = TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_ENVIRONMENTALFACTORLOCALIZATION") + "s";
                OnError(message, e, true) ;
                _logger.Value.Error($"{correlationId}: {message}", e);
                throw;
            }
        }

        /// <summary>
        /// Gets the specified current position's.
        /// </summary>
        /// <param name="current">The current position.</param>
        /// <param name="totalCount">The total count.</param>
        /// <param name="correlationId">The correlation identifier.</param>
        /// <param name="service">The service.</param>
        /// <param name="sequenceNumber"></param>
        /// <param name="batchSize"></param>
        /// <returns>
        /// The number of items processed
        /// </returns>
        private async Task<int> Get(int current, int totalCount, int sequenceNumber, int batchSize, string correlationId, IEnvironmentalFactorSyncService service)
        {
            // Returns at most batchSize changes after sequenceNumber.
            var result = await service.GetAllEnvironmentalFactorLocalizations(sequenceNumber, batchSize, correlationId).ConfigureAwait(false);
            // An empty result skips Save and progress, and the zero return stops the loop in
            // Start.
            if (result.Any())
            {
                Save(result);
                // Progress shows current before this page is added, so it is one page behind the
                // items saved.
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_ENVIRONMENTALFACTORLOCALIZATION") + "(s)");
            }

            // Count() enumerates the result a further time after Any and Save.
            return result.Count();
        }
        /// <summary>
        /// Saves the specified environments.
        /// </summary>
        /// <param name="environmentalFactorLocalizations">The environments.</param>
        private void Save(IEnumerable<EnvironmentalFactorLocalization> environmentalFactorLocalizations)
        {
            // Proxies are created per page; the data changes and the checkpoint update all fall
            // between BeginTransaction and Commit.
            var transactionProcess = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var environmentalFactorProcess = Proxy.Current.Factory.CreateProxy<IEnvironmentalFactorProcess>();
            var dataUpdateTrackingProcess = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            try
            {
                // Ends as the sequence of the last item enumerated, so the checkpoint is only
                // right if items arrive in ascending sequence order.
                var sequence = 0;
                transactionProcess.Call(x => x.BeginTransaction());
                foreach (var efl in environmentalFactorLocalizations)
                {
                    // Deleted rows are removed by code and language; the others are added or
                    // updated with their description for that language.
                    if (efl.Deleted)
                    {
                        environmentalFactorProcess.Call(x => x.DeleteLocalizationFromSync(efl.Code, efl.ThreeLetterLanguageCode));
                    }
                    else
                    {
                        environmentalFactorProcess.Call(x => x.AddUpdateLocalizationFromSync(efl.Code, efl.Description, efl.ThreeLetterLanguageCode));
                    }
                    sequence = efl.SequenceNumber;
                }

                // Finds or creates the tracking row for this type, then stores the page's last
                // sequence so the next request continues after it.
                var lastSequenceUpdate = (dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("EnvironmentalFactorLocalization", null))).FirstOrDefault();
                if (lastSequenceUpdate == null)
                {
                    lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());
                }
                lastSequenceUpdate.DataType = "EnvironmentalFactorLocalization";
                lastSequenceUpdate.SequenceNumber = sequence;
                dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));
                // Committing after the checkpoint save keeps data and checkpoint in step: either
                // both persist or neither does.
                transactionProcess.Call(x => x.Commit());
            }
            catch
            {
                // Rolls back the whole page, checkpoint included, and rethrows so Start reports
                // the error and the page is fetched again next time.
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }
        
        #endregion
    }
}
