using Castle.Core.Logging;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DSMSync.Processes.InFieldAutomation
{
    /// <summary>
    /// Implemenation of the Data Process for Downloading LegalVerificationActionLocalizations from the Server to the Client
    /// </summary>
    internal class LegalVerificationActionLocalizationDownloadProcess : DataProcessBase
    {
        private readonly ILogger logger;

        /// <summary>
        /// Gets the <see cref="ProcessTypes.ProcessType"/> of the Client process
        /// </summary>
        public override ProcessTypes ProcessType => ProcessTypes.LegalVerificationActionLocalizationDownload;

        /// <summary>
        /// Gets the <see cref="DSMSync.Processes.ProcessTypes"/> of the processed that must have executed prior to this process
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies { get { return new List<ProcessTypes> { ProcessTypes.LegalVerificationActionDownload }; } }

        /// <summary>
        /// Gets the message key of a message in the Dictionary that indicates the text for the process
        /// </summary>
        public override string MessageKey => TranslationDictionary.GetText("SYNC_LEGALVERIFICATIONLOCALIZATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");

        public LegalVerificationActionLocalizationDownloadProcess(ILogger logger) : base(ServiceLifeStyle.Reuse)
        {
            this.logger = logger;
        }

        /// <summary>
        /// Starts the process with the given expected count of new data
        /// </summary>
        /// <param name="count"></param>
        public override void Start(int count)
        {
            // Reset first so an early return for a zero count reports no database change; only a
            // non-zero count sets it true below.
            UpdatedDatabase = false;
            // Unless we have LegalVerificationActionLocalizations to process, finish
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_LEGALVERIFICATIONLOCALIZATION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            UpdatedDatabase = true;
            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_LEGALVERIFICATIONLOCALIZATION") + "(s)");

            IInFieldAutomationService service = InitializeServiceClient<IInFieldAutomationService>();

            try
            {
                // Get the LegalVerificationActionLocalizations last sequence number
                int sequenceNumber = DSMUtilities.Proxy.Current.Factory
                    .CreateProxy<IDataUpdateTrackingProcess>()
                        .Call(x => x.GetByTypeAndServiceTool("LegalVerificationActionLocalization", null))
                            .FirstOrDefault()?.SequenceNumber ?? 0; // let it fall thru if null so we get all

                // chunkCount starts at 1 only to let the first pass through the loop condition;
                // after that it holds the size of the last batch.
                int current = 0, chunkCount = 1;
                //  As long as the last chunk returned data, we expect data,
                //   and no connection lost
                while ((chunkCount > 0) && (count > 0) && !ServiceAccess.ConnectionLost)
                {
                    // sequenceNumber is passed by ref so each request continues after the highest
                    // SequenceNumber saved so far. The stored tracking value is separate, keyed
                    // "LegalVerificationActionLocalization", so it does not share a position with
                    // the action download.
                    chunkCount = Get(current, count, ref sequenceNumber, service);
                    current += chunkCount;
                    // break out of the loop if we don't have any more data to download than the current chunk size
                    if (chunkCount < BatchDownloadSize) break;
                }

                // If the connection was lost, update the process as ended in error
                if (ServiceAccess.ConnectionLost)
                {
                    // Connection loss is reported without throwing; batches already committed
                    // remain, and the next run resumes from the stored sequence number.
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                }
                else
                {
                    // Let the process know we are done
                    OnCompleted(current + " " + TranslationDictionary.GetText("SYNC_LEGALVERIFICATIONLOCALIZATION") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                }
            }
            catch (Exception ex)
            {
                // Let the process know of the error that occurred
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_LEGALVERIFICATIONLOCALIZATION"), ex, true);
                // Rethrown after reporting so the caller also sees the failure; batches committed
                // earlier stay saved.
                throw;
            }
        }

        /// <summary>
        /// Gets a chunk of LegalVerificationActionLocalization data from the Server starting at the given sequence number
        /// </summary>
        /// <param name="current">The current Downloaded count</param>
        /// <param name="totalCount">The total expected count of new data from the Server</param>
        /// <param name="sequenceNumber">The last sequence number processed</param>
        /// <param name="service">The Service to use to Download the data</param>
        /// <returns></returns>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            // Get a chunk of LegalVerificationActionLocalizations from the Server
            IList<LegalVerificationActionLocalization> data = service.GetLegalVerificationActionLocalizations(sequenceNumber, BatchDownloadSize);
            // If we have LegalVerificationActionLocalizations to process
            if (data.Any())
            {
                // Save the LegalVerificationActionLocalizations down
                SaveLegalVerificationActionLocalization(data);
                // Set the sequence number to the MAX
                sequenceNumber = (int)data.Max(x => x.SequenceNumber);
                // Increment the current count
                current += data.Count;
                // Let the process know we are making progress
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_LEGALVERIFICATIONLOCALIZATION") + "(s)");
            }

            // A count below BatchDownloadSize, including zero, ends the loop in Start.
            return data.Count;
        }

        /// <summary>
        /// Saves a collection of LegalVerificationActionLocalizations into the Local database
        /// </summary>
        /// <param name="legalVerificationActionLocalizations">The list of LegalVerificationActionLocalizations to process</param>
        private void SaveLegalVerificationActionLocalization(IEnumerable<LegalVerificationActionLocalization> legalVerificationActionLocalizations)
        {
            // Get the proxy for the Transaction Service
            IProxy<ITransactionProcess> transactionService = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            // Get the proxy for the LegalVerificationActionLocalization Service
            IProxy<ILegalVerificationActionProcess> legalVerificationActionService = DSMUtilities.Proxy.Current.Factory.CreateProxy<ILegalVerificationActionProcess>();
            // Get the proxy for the Data Sequence Service
            IProxy<IDataUpdateTrackingProcess> sequenceService = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            // Start with no name (will be overwritten once in the loop)
            string actionName = string.Empty;
            // These are declared outside the loop so the values of the failing row can still be
            // logged in the catch.
            string salesOrgCode = string.Empty;
            string description = string.Empty;
            string languageCode = string.Empty;

            try
            {
                int sequenceNumber = 0;
                // Start a transaction
                transactionService.Call(x => x.BeginTransaction());

                // All rows and the tracking update share one transaction, so one failing row
                // discards the whole batch along with its new sequence number.
                foreach (var lval in legalVerificationActionLocalizations)
                {
                    actionName = lval.LegalVerificationAction;
                    salesOrgCode = lval.SalesOrgCode;
                    description = lval.Description;
                    languageCode = lval.ThreeLetterLanguageCode;

                    try
                    {
                        // A delete is matched by action name, language code and sales org code, so
                        // one language's text can be removed without affecting the others.
                        if (lval.Deleted)
                        {
                            // Let the service delete the LegalVerificationActionLocalization locally
                            legalVerificationActionService.Call(x => x.DeleteLegalVerificationActionLocalization(actionName, languageCode, salesOrgCode));
                        }
                        else
                        {
                            // Save the LegalVerificationActionLocalization to the local database
                            legalVerificationActionService.Call(x => x.AddUpdateLegalVerificationActionLocalizationDownload(lval.ThreeLetterLanguageCode, lval.Description, lval.LegalVerificationAction, lval.SalesOrgCode));
                        }
                        // Only set after the row's save or delete succeeds; the last row's value
                        // becomes the stored tracking position.
                        sequenceNumber = (int)lval.SequenceNumber;
                    }
                    catch (Exception) // Log out the processing objects info in order to make debugging easier
                    {
                        // Identifiers of the failing row are logged before the rollback discards
                        // the batch.
                        logger.Error("An error occurred processing LegalVerificationActionLocalization data. Server Action Name: '" + 
                            actionName + "', Action Description: '" + description + "', Sales Organization Code: '" + salesOrgCode + "', Language Code: '" + languageCode + "'");
                        // Rethrown so the outer catch rolls back the transaction.
                        throw;
                    }

                }
                // Get the DataUpdateTracking for LegalVerificationActionLocalizations
                var lastSequenceUpdate = sequenceService
                    .Call(x => x.GetByTypeAndServiceTool("LegalVerificationActionLocalization", null))
                            .FirstOrDefault() ?? sequenceService.Call(x => x.InitializeDataUpdateTracking());
                // Set the new sequence
                lastSequenceUpdate.DataType = "LegalVerificationActionLocalization";
                // Saved inside the same transaction as the rows, so the stored position only moves
                // forward when they are committed.
                lastSequenceUpdate.SequenceNumber = sequenceNumber;
                // Save the DataUpdateTracking for LegalVerificationActionLocalizations
                sequenceService.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                // Commit all changes
                transactionService.Call(x => x.Commit());
            }
            catch
            {
                // Rollback on any error
                transactionService.Call(x => x.Rollback());
                // Rethrow the exception so that any call hierarchy know of the error
                throw;
            }
        }
    }
}
