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
    /// Implemenation of the Data Process for Downloading LegalVerificationActions from the Server to the Client
    /// </summary>
    internal class LegalVerificationActionDownloadProcess : DataProcessBase
    {
        private readonly ILogger logger;

        /// <summary>
        /// Gets the <see cref="ProcessTypes.ProcessType"/> of the Client process
        /// </summary>
        public override ProcessTypes ProcessType => ProcessTypes.LegalVerificationActionDownload;

        /// <summary>
        /// Gets the <see cref="DSMSync.Processes.ProcessTypes"/> of the processed that must have executed prior to this process
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies { get { return new List<ProcessTypes> { ProcessTypes.LanguageDownload }; } }

        /// <summary>
        /// Gets the message key of a message in the Dictionary that indicates the text for the process
        /// </summary>
        public override string MessageKey => TranslationDictionary.GetText("SYNC_LEGALVERIFICATIONLOCALIZATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");

        public LegalVerificationActionDownloadProcess(ILogger logger) : base(ServiceLifeStyle.Reuse)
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
            // Unless we have LegalVerificationActions to process, finish
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_LEGALVERIFICATION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            // Set before any download starts, so it stays true even when the server then returns
            // no rows or an error is raised.
            UpdatedDatabase = true;
            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_LEGALVERIFICATION") + "(s)");

            IInFieldAutomationService service = InitializeServiceClient<IInFieldAutomationService>();

            try
            {
                // Get the LegalVerificationActions last sequence number
                int sequenceNumber = DSMUtilities.Proxy.Current.Factory
                    .CreateProxy<IDataUpdateTrackingProcess>()
                        .Call(x => x.GetByTypeAndServiceTool("LegalVerificationAction", null))
                            .FirstOrDefault()?.SequenceNumber ?? 0; // let it fall thru if null so we get all

                // chunkCount starts at 1 only to let the first pass through the loop condition;
                // after that it holds the size of the last batch.
                int current = 0, chunkCount = 1;
                //  As long as the last chunk returned data, we expect data,
                //   and no connection lost
                while ((chunkCount > 0) && (count > 0) && !ServiceAccess.ConnectionLost)
                {
                    // sequenceNumber is passed by ref so each call asks the server for rows after
                    // the highest one just saved. With a batch size of 100 and a stored value of
                    // 500, a full first batch moves it to the largest SequenceNumber in that
                    // batch.
                    chunkCount = Get(current, count, ref sequenceNumber, service);
                    // current counts rows actually received, which can differ from the expected
                    // count passed to Start.
                    current += chunkCount;
                    // break out of the loop if we don't have any more data to download than the current chunk size
                    if (chunkCount < BatchDownloadSize) break;
                }

                // If the connection was lost, update the process as ended in error
                if (ServiceAccess.ConnectionLost)
                {
                    // Connection loss is reported as an error without throwing, and batches
                    // already committed stay saved, so the next run resumes from the stored
                    // sequence number.
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                }
                else
                {
                    // Let the process know we are done
                    OnCompleted(current + " " + TranslationDictionary.GetText("SYNC_LEGALVERIFICATION") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                }
            }
            catch (Exception ex)
            {
                // Let the process know of the error that occurred
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_LEGALVERIFICATION"), ex, true);
                // Rethrown after reporting so the caller also sees the failure; batches committed
                // earlier are not undone.
                throw;
            }
        }

        /// <summary>
        /// Gets a chunk of LegalVerificationAction data from the Server starting at the given sequence number
        /// </summary>
        /// <param name="current">The current Downloaded count</param>
        /// <param name="totalCount">The total expected count of new data from the Server</param>
        /// <param name="sequenceNumber">The last sequence number processed</param>
        /// <param name="service">The Service to use to Download the data</param>
        /// <returns></returns>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            // Get a chunk of LegalVerificationActions from the Server
            IList<LegalVerificationAction> data = service.GetLegalVerificationActions(sequenceNumber, BatchDownloadSize);
            // If we have LegalVerificationActions to process
            if (data.Any())
            {
                // Save the LegalVerificationActions down
                SaveLegalVerificationAction(data);
                // Set the sequence number to the MAX
                sequenceNumber = (int)data.Max(x => x.SequenceNumber);
                // Increment the current count
                current += data.Count;
                // Let the process know we are making progress
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_LEGALVERIFICATION") + "(s)");
            }

            // A count below BatchDownloadSize, including zero, tells Start to stop requesting
            // batches.
            return data.Count;
        }

        /// <summary>
        /// Saves a collection of LegalVerificationActions into the Local database
        /// </summary>
        /// <param name="legalVerificationActions">The list of LegalVerificationActions to process</param>
        private void SaveLegalVerificationAction(IEnumerable<LegalVerificationAction> legalVerificationActions)
        {
            // Get the proxy for the Transaction Service
            IProxy<ITransactionProcess> transactionService = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            // Get the proxy for the LegalVerificationAction Service
            IProxy<ILegalVerificationActionProcess> legalVerificationActionService = DSMUtilities.Proxy.Current.Factory.CreateProxy<ILegalVerificationActionProcess>();
            // Get the proxy for the Data Sequence Service
            IProxy<IDataUpdateTrackingProcess> sequenceService = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            // Start with no name (will be overwritten once in the loop)
            string actionName = string.Empty;
            // Kept outside the loop so the values of the failing row are still available for the
            // log message in the catch.
            string salesOrgCode = string.Empty;

            try
            {
                // Holds the SequenceNumber of the last row processed in this batch. It is stored
                // as the tracking value, so the order of the rows matters here, unlike the Max
                // used by the caller.
                int sequenceNumber = 0;
                // Start a transaction
                transactionService.Call(x => x.BeginTransaction());

                // Every delete and upsert in this batch, together with the tracking update, runs
                // inside one transaction, so a failure on any row also leaves the stored sequence
                // number unchanged.
                foreach (var lva in legalVerificationActions)
                {
                    actionName = lva.Name;
                    salesOrgCode = lva.SalesOrgCode;

                    try
                    {
                        // Rows flagged as deleted on the server are removed locally by name and
                        // sales org code, not stored.
                        if (lva.Deleted)
                        {
                            // Let the service delete the LegalVerificationAction locally
                            legalVerificationActionService.Call(x => x.DeleteLegalVerificationAction(actionName, salesOrgCode));
                        }
                        else
                        {
                            // Save the LegalVerificationAction to the local database
                            legalVerificationActionService.Call(x => x.AddUpdateLegalVerificationActionDownload(actionName, salesOrgCode));
                        }
                        // Only advanced after the row's save or delete succeeds.
                        sequenceNumber = (int)lva.SequenceNumber;
                    }
                    catch (Exception) // Log out the processing objects info in order to make debugging easier
                    {
                        // The row's identifiers are logged here because the rethrown exception
                        // goes on to the rollback, which discards the batch.
                        logger.Error("An error occurred processing LegalVerificationAction data. Server Action Name: '" +
                            actionName + "', Sales Organization Code: '" + salesOrgCode + "'");
                        // Rethrown so the outer catch rolls back the whole batch.
                        throw;
                    }
                }
                // Get the DataUpdateTracking for LegalVerificationActions
                var lastSequenceUpdate = sequenceService
                    .Call(x => x.GetByTypeAndServiceTool("LegalVerificationAction", null))
                            .FirstOrDefault() ?? sequenceService.Call(x => x.InitializeDataUpdateTracking());
                // Set the new sequence
                lastSequenceUpdate.DataType = "LegalVerificationAction";
                // Written in the same transaction as the data, so the stored position never gets
                // ahead of the saved rows.
                lastSequenceUpdate.SequenceNumber = sequenceNumber;
                // Save the DataUpdateTracking for LegalVerificationActions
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
