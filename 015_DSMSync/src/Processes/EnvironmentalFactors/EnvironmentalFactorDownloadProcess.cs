/*
 * Downloads environmental factor changes from the sync service page by page and applies them to
 * the local store. A per-type sequence checkpoint lets each run resume where the last one stopped.
 * Start reads the stored checkpoint and then calls Get repeatedly; Get fetches the changes after
 * that sequence number and hands them to Save. Save applies adds, updates and deletes and moves
 * the checkpoint, all inside one transaction. After each full page Start reads the checkpoint back
 * from the database, so progress is kept in the tracking record and not in memory. Status goes out
 * through the base class's OnStarted, OnProgress, OnCompleted and OnError, and every log line
 * carries one correlation ID per run.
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
    /// Process to download environmental factors
    /// </summary>
    /// <seealso cref="DSMSync.Processes.Data.DataProcessBase" />
    internal class EnvironmentalFactorDownloadProcess : Data.DataProcessBase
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
        /// Both dependencies are resolved through the service locator only when their Value is
        /// first read, so constructing the process needs no container; a missing registration only
        /// surfaces inside Start.
        /// </summary>
        public EnvironmentalFactorDownloadProcess()
        {
            _efSyncService = new Lazy<IEnvironmentalFactorSyncService>(() => Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IEnvironmentalFactorSyncService>());
            _logger = new Lazy<ILogger>(() => Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>());
        }

        #endregion

        #region Process overrides

        /// <summary>
        /// Gets the message key.
        /// </summary>
        /// <value>
        /// The message key.
        /// </value>
        public override string MessageKey => TranslationDictionary.GetText("SYNC_ENVIRONMENTALFACTOR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");

        /// <summary>
        /// Gets the type of the process.
        /// </summary>
        /// <value>
        /// The type of the process.
        /// </value>
        public override ProcessTypes ProcessType => ProcessTypes.EnvironmentalFactorsDownload;

        /// <summary>
        /// Gets the process dependencies.
        /// </summary>
        /// <value>
        /// The process dependencies.
        /// </value>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>();

        /// <summary>
        /// Starts the get process.
        /// </summary>
        /// <param name="count">The count.</param>
        public override void Start(int count)
        {
            // One ID per run, prefixed to every log line here and passed with each service
            // request.
            var correlationId = Guid.NewGuid().ToString();
            // Reset first, so a run with nothing to download reports no database change.
            UpdatedDatabase = false;
            // A count of zero completes the run at once, with no server call and no transaction.
            if (count == 0)
            {
                var message = TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_ENVIRONMENTALFACTOR") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD");
                OnCompleted(message, false);
                _logger.Value.Info($"{correlationId}: {message}");
                return;
            }

            // Set before any download, so it stays true even if the download later fails or the
            // connection drops.
            UpdatedDatabase = true;
            var startedMessage = $"{TranslationDictionary.GetText("SYNC_DOWNLOADING")} {count} {TranslationDictionary.GetText("SYNC_ENVIRONMENTALFACTOR")}(s)";
            OnStarted(startedMessage);
            _logger.Value.Info($"{correlationId}: {startedMessage}");
            try
            {
                // Looks up the checkpoint by data type "EnvironmentalFactor" with no service tool;
                // FirstOrDefault gives null when nothing has ever been synced.
                var efSequence = (
                    Proxy.Current.Factory
                        .CreateProxy<IDataUpdateTrackingProcess>()
                        .Call(x => x.GetByTypeAndServiceTool("EnvironmentalFactor", null)))
                    .FirstOrDefault();
                var current = 0;
                // Seeded with 1 so the loop condition passes on the first pass.
                var downloaded = 1;
                // Without a checkpoint, sync starts from sequence 0 and so fetches the full set.
                var sequence = efSequence == null ? 0 : efSequence.SequenceNumber;
                // Checked before each request, so a lost connection stops the loop only after the
                // current page has been saved.
                while (downloaded > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    // Blocks on the async Get with .Result, so a failure inside it reaches the
                    // catch below wrapped in an AggregateException.
                    downloaded = Get(current, count, sequence, correlationId, _efSyncService.Value).Result;
                    // Running total of applied items, used for progress and for the final message.
                    current += downloaded;
                    // A short page is treated as the last one: with BatchDownloadSize at 100,
                    // pages of 100, 100 and 40 give current = 240 and end after the third call.
                    if (downloaded < BatchDownloadSize) break;
                    // Reads back the checkpoint Save just wrote, which is the sequence of that
                    // page's last item, as the start of the next request; if no record is found
                    // the previous value is kept.
                    sequence = Proxy.Current.Factory
                        .CreateProxy<IDataUpdateTrackingProcess>()
                        .Call(x => x.GetByTypeAndServiceTool("EnvironmentalFactor", null))
                        .FirstOrDefault()?.SequenceNumber ?? sequence;
                }

                // A lost connection ends the run as an error without throwing, even though earlier
                // pages are already committed.
                if (ServiceAccess.ConnectionLost)
                {
                    var message = TranslationDictionary.GetText("SYNC_CONNECTIONLOST");
                    OnError(message, cleanListeners: true);
                    _logger.Value.Error($"{correlationId}: {message}");
                }
                else
                {
                    // Reports the items actually applied, which may differ from the count passed
                    // to Start.
                    var message = string.Format("{0} {1}(s) {2}",
                        current, TranslationDictionary.GetText("SYNC_ENVIRONMENTALFACTOR"), TranslationDictionary.GetText("SYNC_DOWNLOADED"));
                    OnCompleted(message);
                    _logger.Value.Info($"{correlationId}: {message}");
                }
            }
            catch (Exception e)
            {
                // Any failure, including one from Save after its rollback, is reported and logged
                // and then rethrown so the caller sees it too; pages committed earlier stay saved.
                var message = TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_ENVIRONMENTALFACTOR") + "s";
                OnError(message, e, true);
                _logger.Value.Error($"{correlationId}: {message}", e);
                throw;
            }
        }

        /// <summary>
        /// Gets the specified current position's.
        /// </summary>
        /// <param name="current">The current position.</param>
        /// <param name="totalCount">The total count.</param>
        /// <param name="sequenceNumber">The sequence number.</param>
        /// <param name="correlationId">The correlation identifier.</param>
        /// <param name="service">The service.</param>
        /// <returns>Number of processed items.</returns>
        private async Task<int> Get(int current, int totalCount, int sequenceNumber, string correlationId, IEnvironmentalFactorSyncService service)
        {
            // Asks for the changes after sequenceNumber; the page size is left to the service.
            var result = await service.GetAllEnvironmentalFactors(sequenceNumber, correlationId).ConfigureAwait(false);
            // An empty page saves nothing and raises no progress, and its zero return ends Start's
            // loop.
            if (result.Any())
            {
                Save(result);
                // current is the total before this page is added, so the reported progress trails
                // by one page.
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_ENVIRONMENTALFACTOR") + "(s)");
            }

            return result.Count();
        }

        /// <summary>
        /// Saves the specified list.
        /// </summary>
        /// <param name="environmentalFactors">The list.</param>
        private void Save(IEnumerable<EnvironmentalFactor> environmentalFactors)
        {
            // All three proxies are created per page; the tracking update below runs between the
            // same BeginTransaction and Commit as the data changes.
            var transactionProcess = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var environmentalFactorProcess = Proxy.Current.Factory.CreateProxy<IEnvironmentalFactorProcess>();
            var dataUpdateTrackingProcess = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            try
            {
                // After the loop this holds the SequenceNumber of the last item in enumeration
                // order, so items are expected in ascending sequence order for the checkpoint to
                // cover all of them.
                var sequence = 0;
                transactionProcess.Call(x => x.BeginTransaction());
                foreach (var ef in environmentalFactors)
                {
                    // Deleted items are removed by Code; every other item is added or updated by
                    // Code alone.
                    if (ef.Deleted)
                    {
                        environmentalFactorProcess.Call(x => x.DeleteFromSync(ef.Code));
                    }
                    else
                    {
                        environmentalFactorProcess.Call(x => x.AddUpdateFromSync(ef.Code));
                    }
                    sequence = ef.SequenceNumber;
                }

                // Reuses the existing tracking row or creates one, then stamps the type and
                // sequence; saving it before Commit means the data and the checkpoint commit or
                // roll back together.
                var lastSequenceUpdate = (dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("EnvironmentalFactor", null))).FirstOrDefault();
                lastSequenceUpdate = lastSequenceUpdate ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());
                lastSequenceUpdate.DataType = "EnvironmentalFactor";
                lastSequenceUpdate.SequenceNumber = sequence;
                dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));
                transactionProcess.Call(x => x.Commit());
            }
            catch
            {
                // Undoes this page's changes, checkpoint included, so the page is fetched again on
                // the next run; the exception then propagates through Get to Start.
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }

        #endregion
    }
}
