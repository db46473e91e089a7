/*
 * Downloads service bundle localizations from the server in batches and writes them into the local
 * store. It resumes from a sequence number stored in a tracking record under the data type
 * "ServiceBundleLocalization". Start reads that number, then calls Get repeatedly; Get fetches one
 * batch, passes it to SaveServiceBundleLocalizations, and moves the number forward by reference
 * for the next request. Each batch and its updated tracking record are written in one local
 * transaction, so a failing batch is rolled back as a whole. Start reports start, progress,
 * completion or error through the base class and rethrows exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using BELDAVIK.WPF.Core.Common;

namespace DSMSync.Processes.Data
{
    /// <summary>
    /// ServiceBundleLocalizationDownloadProcess
    /// </summary>
    class ServiceBundleLocalizationDownloadProcess : DataProcessBase
    {
        #region Properties
        /// <summary>
        /// Gets the message.
        /// </summary>
        /// <value>The message.</value>
        public override string MessageKey
        {
            // Despite its name, this returns already translated text (two translations joined by a
            // space), not a lookup key.
            get { return TranslationDictionary.GetText("SYNC_SERVICEBUNDLELOCALIZATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        /// <summary>
        /// Gets the type of the process.
        /// </summary>
        /// <value>The type of the process.</value>
        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ServiceBundleLocalizationDownload; }
        }

        /// <summary>
        /// Gets the process dependencies.
        /// </summary>
        /// <value>The process dependencies.</value>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                return new List<ProcessTypes>
                           {
                               ProcessTypes.LanguageDownload,
                               ProcessTypes.ServiceBundleDownload
                           };
            }
        }
        #endregion

        public ServiceBundleLocalizationDownloadProcess() : base(ServiceLifeStyle.NoCache)
        {
        }

        #region Methods
        /// <summary>
        /// Start the process.
        /// </summary>
        /// <param name="count">Total number to process.</param>
        public override void Start(int count)
        {
            // The flag is cleared first so that the early return for zero leaves it false.
            UpdatedDatabase = false;

            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " +
                    TranslationDictionary.GetText("SYNC_SERVICEBUNDLELOCALIZATION") + "s " +
                    TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);

                return;
            }

            // It is set before any download is attempted, so it stays true even if the loop later
            // fails or gets no rows.
            UpdatedDatabase = true;

            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count
                + " " + TranslationDictionary.GetText("SYNC_SERVICEBUNDLELOCALIZATION") + "(s)");

            var service = InitializeServiceClient<IInFieldAutomationService>();

            try
            {
                var trackingProcessClient = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
                var dataTracking = trackingProcessClient.Call(tracking => tracking.GetByTypeAndServiceTool("ServiceBundleLocalization", null)).FirstOrDefault();
                var current = 0;
                // Seeded with 1 only so the loop body runs at least once.
                var totalRetrieved = 1;
                // With no tracking record, the download starts from sequence number 0.
                var sequenceNumber = dataTracking == null ? 0 : dataTracking.SequenceNumber;

                // count is never changed inside the loop, so a negative count skips downloading
                // entirely and completes with 0.
                while (totalRetrieved > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    // Get's own increment of current only feeds the progress text, because current
                    // is passed by value; the running total is kept here instead.
                    totalRetrieved = Get(current, count, ref sequenceNumber, service);
                    current += totalRetrieved;
                    // A short batch is taken as the last one. For example, with a batch size of
                    // 100 and 250 pending rows, the batches are 100, 100 and 50, and the loop
                    // stops with current = 250.
                    if (totalRetrieved < BatchDownloadSize)
                    {
                        break;
                    }
                }

                // A lost connection is reported as an error without an exception, and nothing is
                // thrown.
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null);
                }
                else
                {
                    OnCompleted(current + " " + TranslationDictionary.GetText("SYNC_SERVICEBUNDLELOCALIZATION")
                        + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"));
                }
            }
            catch (Exception ex)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " +
                    TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_SERVICEBUNDLELOCALIZATION") + "s", ex);
                // Rethrown after reporting, so the caller still sees the failure.
                throw;
            }
        }

        /// <summary>
        /// Returns how many entities the service returned. It updates sequenceNumber only when at
        /// least one entity came back, so an empty batch leaves it unchanged.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            var entities = service.GetServiceBundleLocalizations(sequenceNumber, BatchDownloadSize);

            if (entities.Any())
            {
                SaveServiceBundleLocalizations(entities);

                // The highest sequence number in the batch becomes the position for the next
                // request, whatever order the entities arrived in.
                sequenceNumber = entities.Max(x => x.SequenceNumber);
                current += entities.Count;
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount +
                           " " + TranslationDictionary.GetText("SYNC_SERVICEBUNDLELOCALIZATION") + "(s)");
            }

            return entities.Count;
        }

        /// <summary>
        /// Applies one batch inside a transaction. Rows flagged Deleted are removed by bundle and
        /// language code; all other rows are added or updated. The tracking record is then saved,
        /// so the stored position only moves forward if the whole batch commits.
        /// </summary>
        private void SaveServiceBundleLocalizations(IEnumerable<ServiceBundleLocalization> serviceBundleLocalizations)
        {
            var transactionProcess = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var serviceBundleLocalizationProcess = Proxy.Current.Factory.CreateProxy<IServiceBundleProcess>();
            var dataUpdateProcess = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                var sequenceNumber = 0;
                transactionProcess.Call(x => x.BeginTransaction());
                foreach (var serviceBundleLocalization in serviceBundleLocalizations)
                {
                    if (serviceBundleLocalization.Deleted)
                    {
                        serviceBundleLocalizationProcess.Call(x => x.DeleteServiceBundleLocalization(serviceBundleLocalization.ServiceBundle, serviceBundleLocalization.ThreeLetterLanguageCode));
                    }
                    else
                    {
                        // The tuple order is language code, description, bundle code.
                        var clientServiceBundleLocalization = new Tuple<string, string, string>
                            (serviceBundleLocalization.ThreeLetterLanguageCode, serviceBundleLocalization.Description, serviceBundleLocalization.ServiceBundle);
                        serviceBundleLocalizationProcess.Call(x =>
                                                           x.AddUpdateServiceBundleLocalizationDownload(clientServiceBundleLocalization));
                    }
                    // This ends as the sequence number of the last entity enumerated, and that
                    // value is what gets persisted.
                    sequenceNumber = serviceBundleLocalization.SequenceNumber;
                }

                // Reuses the existing tracking record, or initializes a new one the first time
                // this data type is saved.
                VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDataUpdateTracking lastSequenceUpdate = dataUpdateProcess.Call(x => x.GetByTypeAndServiceTool("ServiceBundleLocalization", null)).FirstOrDefault()
                    ?? dataUpdateProcess.Call(x => x.InitializeDataUpdateTracking());

                lastSequenceUpdate.DataType = "ServiceBundleLocalization";
                lastSequenceUpdate.SequenceNumber = sequenceNumber;

                dataUpdateProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                transactionProcess.Call(x => x.Commit());
            }
            catch
            {
                // Any failure, including one while saving tracking, undoes the whole batch before
                // the exception propagates to Start.
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }
        #endregion
    }
}
