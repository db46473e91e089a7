/*
 * Downloads service subtype localizations from the server in batches and applies them to the local
 * store. It resumes from a sequence number kept in a tracking record under the data type
 * "ServiceSubTypeLocalization". Start reads that number and calls Get until a short or empty batch
 * arrives; Get saves each batch and moves the number forward by reference. Each batch and its
 * tracking update share one local transaction that is rolled back on failure. A failing row is
 * logged with its subtype and language codes before the error reaches Start, which reports it and
 * rethrows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Logging;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using BELDAVIK.WPF.Core.Common;
using VALTEMEX.Service.Proxy;

namespace DSMSync.Processes.Data
{
    /// <summary>
    /// ServiceSubTypeLocalizationDownloadProcess
    /// </summary>
    class ServiceSubTypeLocalizationDownloadProcess : DataProcessBase
    {
        /// <summary>
        /// Receives the identifying codes of any localization row that fails to save.
        /// </summary>
        readonly ILogger logger;

        #region Properties
        /// <summary>
        /// Gets the message.
        /// </summary>
        /// <value>The message.</value>
        public override string MessageKey
        {
            // Despite its name, this returns already translated text (two translations joined by a
            // space), not a lookup key.
            get { return TranslationDictionary.GetText("SYNC_SERVICESUBTYPELOCALIZATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        /// <summary>
        /// Gets the type of the process.
        /// </summary>
        /// <value>The type of the process.</value>
        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ServiceSubTypeLocalizationDownload; }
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
                               ProcessTypes.ServiceSubTypeDownload
                           };
            }
        }
        #endregion

        public ServiceSubTypeLocalizationDownloadProcess(ILogger logger) : base(ServiceLifeStyle.NoCache)
        {
            this.logger = logger;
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
                    TranslationDictionary.GetText("SYNC_SERVICESUBTYPELOCALIZATION") + "s " +
                    TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);

                return;
            }

            // It is set before downloading starts and stays true even if no rows arrive or an
            // error follows.
            UpdatedDatabase = true;

            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count
                + " " + TranslationDictionary.GetText("SYNC_SERVICESUBTYPELOCALIZATION") + "(s)");

            var service = InitializeServiceClient<IInFieldAutomationService>();

            try
            {
                var trackingProcessClient = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
                var dataTracking = trackingProcessClient.Call(tracking => tracking.GetByTypeAndServiceTool("ServiceSubTypeLocalization", null)).FirstOrDefault();
                var current = 0;
                // Seeded with 1 only so the loop body runs at least once.
                var totalRetrieved = 1;
                // With no tracking record, the download starts from sequence number 0.
                var sequenceNumber = dataTracking == null ? 0 : dataTracking.SequenceNumber;

                // count is not changed inside the loop, so a negative count skips downloading and
                // completes with 0.
                while (totalRetrieved > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    // current is passed by value, so the running total is advanced here from Get's
                    // return value.
                    totalRetrieved = Get(current, count, ref sequenceNumber, service);
                    current += totalRetrieved;
                    // A batch smaller than BatchDownloadSize is treated as the last. For example,
                    // with a size of 100 and 230 pending rows, the batches are 100, 100 and 30,
                    // and current ends at 230.
                    if (totalRetrieved < BatchDownloadSize)
                    {
                        break;
                    }
                }

                // A lost connection is reported as an error without an exception and is not
                // thrown.
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null);
                }
                else
                {
                    OnCompleted(current + " " + TranslationDictionary.GetText("SYNC_SERVICESUBTYPELOCALIZATION")
                        + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"));
                }
            }
            catch (Exception ex)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " +
                    TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_SERVICESUBTYPELOCALIZATION") + "s", ex);
                // Rethrown after reporting so the caller still sees the failure.
                throw;
            }
        }

        /// <summary>
        /// Returns the number of entities the service returned. It leaves sequenceNumber untouched
        /// when the batch is empty; otherwise it saves the batch and sets sequenceNumber to the
        /// highest value in it.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            var entities = service.GetServiceSubTypeLocalizations(sequenceNumber, BatchDownloadSize);

            if (entities.Any())
            {
                SaveServiceSubTypeLocalizations(entities);

                sequenceNumber = entities.Max(x => x.SequenceNumber);
                current += entities.Count;
                // This uses the local copy of current plus the batch size, giving the cumulative
                // count against the total.
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount +
                           " " + TranslationDictionary.GetText("SYNC_SERVICESUBTYPELOCALIZATION") + "(s)");
            }

            return entities.Count;
        }

        /// <summary>
        /// Applies one batch in a single transaction: rows flagged Deleted are removed by subtype
        /// and language code, and the rest are added or updated. The tracking record is then saved
        /// before commit.
        /// </summary>
        private void SaveServiceSubTypeLocalizations(IEnumerable<ServiceSubTypeLocalization> serviceSubTypeLocalizations)
        {
            var transactionProcess = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var serviceSubTypeLocalizationProcess = Proxy.Current.Factory.CreateProxy<IServiceSubTypeProcess>();
            var dataUpdateProcess = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            // These are declared outside the loop so the inner catch can log the values of the row
            // that failed.
            var serviceSubTypeCode = string.Empty;
            var languageCode = string.Empty;
            var description = string.Empty;

            try
            {
                var sequenceNumber = 0;
                transactionProcess.Call(x => x.BeginTransaction());
                foreach (var serviceSubTypeLocalization in serviceSubTypeLocalizations)
                {
                    serviceSubTypeCode = serviceSubTypeLocalization.ServiceSubType;
                    languageCode = serviceSubTypeLocalization.ThreeLetterLanguageCode;
                    description = serviceSubTypeLocalization.Description;

                    try
                    {
                        if (serviceSubTypeLocalization.Deleted)
                        {
                            serviceSubTypeLocalizationProcess.Call(x => x.DeleteServiceSubTypeLocalization(serviceSubTypeCode, languageCode));
                        }
                        else
                        {
                            // The tuple order is language code, description, subtype code.
                            var clientServiceSubTypeLocalization = new Tuple<string, string, string>
                                (languageCode, description, serviceSubTypeCode);

                            serviceSubTypeLocalizationProcess.Call(x =>
                                x.AddUpdateServiceSubTypeLocalizationDownload(clientServiceSubTypeLocalization));
                        }

                        // This ends as the sequence number of the last row enumerated, and that
                        // value is persisted below.
                        sequenceNumber = serviceSubTypeLocalization.SequenceNumber;
                    }
                    catch (Exception)
                    {
                        // The error is logged with the row's codes, then rethrown so the outer
                        // catch rolls back the whole batch.
                        logger.Error("An error occurred processing ServiceSubTypeLocalization data. " +
                                     "Server ServiceSubType Code: " + serviceSubTypeCode +
                                     ", Server Language Code: " + languageCode);
                        throw;
                    }
                }

                // Reuses the existing tracking record, or initializes a new one when none exists
                // yet.
                var lastSequenceUpdate = dataUpdateProcess.Call(x => x.GetByTypeAndServiceTool("ServiceSubTypeLocalization", null)).FirstOrDefault()
                                         ?? dataUpdateProcess.Call(x => x.InitializeDataUpdateTracking());

                lastSequenceUpdate.DataType = "ServiceSubTypeLocalization";
                lastSequenceUpdate.SequenceNumber = sequenceNumber;

                dataUpdateProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                transactionProcess.Call(x => x.Commit());
            }
            catch
            {
                // Any failure, whether in a row or in the tracking save, undoes the whole batch
                // before the exception reaches Start.
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }
        #endregion
    }
}
