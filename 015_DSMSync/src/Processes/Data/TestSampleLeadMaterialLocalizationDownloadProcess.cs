/*
 * Downloads test sample lead material localization changes from the test sample lead service in
 * batches and applies them to the local database. Start resumes from the sequence number stored in
 * the data update tracking row for "TestSampleLeadMaterialLocalization". It then calls Get
 * repeatedly; Get fetches a batch, hands it to SaveTestSampleLeadMaterialLocalizations and
 * advances the sequence number by ref. Each batch is written in its own transaction together with
 * the updated tracking row, so a failed batch rolls both back and a later run starts after the
 * last committed batch. Progress, completion and errors are reported through the base class
 * callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Logging;
using DSMApplication.Service.Utilities;
using BELDAVIK.WPF.Core.Common;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

namespace DSMSync.Processes.Data
{
    /// <summary>
    /// Represents the process for the downloading of test sample lead material localizations.
    /// </summary>
    internal class TestSampleLeadMaterialLocalizationDownloadProcess : DataProcessBase
    {
        #region Fields

        /// <summary>
        /// Used only when saving, to log the codes of the record that failed before the exception
        /// is rethrown.
        /// </summary>
        private readonly ILogger logger;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the text to be displayed when the process is executing
        /// </summary>
        public override String MessageKey
        {
            // The display text is two translated strings joined by a space, looked up again on
            // each read.
            get { return TranslationDictionary.GetText("SYNC_TESTSAMPLELEADMATERIALLOCALIZATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        /// <summary>
        /// Gets the process type.
        /// </summary>
        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.TestSampleLeadMaterialLocalizationDownload; }
        }

        /// <summary>
        /// Gets any process type dependendencies.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            // Declares the language and lead material downloads as prerequisites of this process;
            // a new list is built on each read.
            get { return new List<ProcessTypes> { ProcessTypes.LanguageDownload, ProcessTypes.TestSampleLeadMaterialDownload }; }
        }


        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new TestSampleLeadMaterialLocalizationDownloadProcess.
        /// </summary>
        /// <param name="logger">An ILogger instance</param>
        public TestSampleLeadMaterialLocalizationDownloadProcess(ILogger logger)
            : base(ServiceLifeStyle.Reuse)
        {
            this.logger = logger;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts the process.
        /// </summary>
        /// <param name="count">The size of the updates to be fetched.</param>
        public override void Start(int count)
        {
            // UpdatedDatabase stays false only when there is nothing to fetch; it is set true
            // before any batch is requested, so it stays true even if the download later fails or
            // the connection drops.
            UpdatedDatabase = false;

            // A count of zero finishes at once with a "none available" message and never contacts
            // the service.
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADMATERIALLOCALIZATION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            UpdatedDatabase = true;
            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADMATERIALLOCALIZATION") + "(s)");

            var service = InitializeServiceClient<ITestSampleLeadService>();
            try
            {
                // SaveTestSampleLeadMaterialLocalizations writes this tracking row inside each
                // batch's transaction, so its sequence number marks the last committed batch.
                var lastUpdate = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool
                ("TestSampleLeadMaterialLocalization", null)).FirstOrDefault();

                var current = 0;
                // updateCount starts at 1 so that the loop condition passes before any batch has
                // been fetched.
                var updateCount = 1;
                // With no tracking row yet, the first request passes sequence number 0.
                var sequenceNumber = lastUpdate?.SequenceNumber ?? 0;

                // count is never changed inside the loop, so it only guards entry. The loop ends
                // on an empty or short batch, or when the connection is reported lost. Example:
                // with BatchDownloadSize 100 and 250 pending records, batches of 100, 100 and 50
                // are fetched, and the short third batch stops the loop with current at 250.
                while (updateCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    // Get's increment of current is local, so the batch size it returns is added
                    // here.
                    updateCount = Get(current, count, ref sequenceNumber, service);
                    current += updateCount;

                    if (updateCount < BatchDownloadSize)
                        break;
                }

                // A lost connection is reported as an error, but batches committed before it
                // remain in the database.
                if (ServiceAccess.ConnectionLost)
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                else
                    OnCompleted(current + " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADMATERIALLOCALIZATION") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
            }
            catch (Exception ex)
            {
                // Reports the failure and rethrows, so the caller also receives the exception.
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADMATERIALLOCALIZATION") + "s", ex, true);
                throw;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <param name="current">The current count.</param>
        /// <param name="totalCount">The total count.</param>
        /// <param name="sequenceNumber">The sequence number.</param>
        /// <param name="service">The service.</param>
        /// <returns>The count of the batch.</returns>
        private int Get(int current, int totalCount, ref int sequenceNumber, ITestSampleLeadService service)
        {
            // Passes the last applied sequence number and the batch size to the service.
            var results = service.GetTestSampleLeadMaterialLocalizations(sequenceNumber, BatchDownloadSize);
            if (results.Any())
            {
                SaveTestSampleLeadMaterialLocalizations(results);
                // The highest sequence number in the batch is the starting point of the next
                // request. Example: a batch whose numbers run 121 to 220 sets sequenceNumber to
                // 220.
                sequenceNumber = results.Max(x => x.SequenceNumber);

                // current is a by-value copy, so this sum only feeds the progress report. For
                // example, 200 already done plus a batch of 100 reports 300/totalCount.
                current += results.Count;
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADMATERIALLOCALIZATION") + "(s)");
            }

            return results.Count;
        }

        /// <summary>
        /// Saves the test sample lead material localizations.
        /// </summary>
        /// <param name="testSampleLeadMaterialLocalizations">The test sample lead material localizations.</param>
        private void SaveTestSampleLeadMaterialLocalizations(IEnumerable<TestSampleLeadMaterialLocalization> testSampleLeadMaterialLocalizations)
        {
            var transaction = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var testSampleLeadMaterialProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITestSampleLeadMaterialProcess>();
            var dataUpdateTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            // These are declared outside the loop and the try so that the catch can log the values
            // of the record being processed.
            var leadMaterialCode = string.Empty;
            var languageCode = string.Empty;
            var description = string.Empty;

            try
            {
                var sequenceNumber = 0;
                // The deletes, adds and updates of one batch share this transaction with the
                // tracking row update.
                transaction.Call(x => x.BeginTransaction());

                foreach (var testSampleLeadMaterialLocalization in testSampleLeadMaterialLocalizations)
                {
                    leadMaterialCode = testSampleLeadMaterialLocalization.TestSampleLeadMaterial;
                    languageCode = testSampleLeadMaterialLocalization.ThreeLetterLanguageCode;
                    description = testSampleLeadMaterialLocalization.Description;

                    try
                    {
                        // Deleted records are removed by lead material code and language code.
                        // Other records are added or updated, with arguments passed in the order
                        // language code, description, lead material code.
                        if (testSampleLeadMaterialLocalization.Deleted)
                        {
                            testSampleLeadMaterialProcess.Call(x => x.DeleteTestSampleLeadMaterialLocalization(leadMaterialCode, languageCode));
                        }
                        else
                        {
                            testSampleLeadMaterialProcess.Call(x => x.AddUpdateTestSampleLeadMaterialLocalization(languageCode, description, leadMaterialCode));
                        }
                        // The tracking row receives the sequence number of the last record applied
                        // in enumeration order, not the maximum that Get computes.
                        sequenceNumber = testSampleLeadMaterialLocalization.SequenceNumber;
                    }
                    catch (Exception)
                    {
                        // Logs which record failed, then rethrows so that the outer handler rolls
                        // back the whole batch.
                        logger.Error("An error occurred processing TestSampleLeadMaterialLocalization data. Server TestSampleLeadMaterial Code: " + leadMaterialCode + ", Server Language Code: " + languageCode);
                        throw;
                    }
                }

                // Record the last update.
                var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool
                    ("TestSampleLeadMaterialLocalization", null)).FirstOrDefault() ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());

                // The row may have just been created by InitializeDataUpdateTracking, so the data
                // type is set every time.
                lastSequenceUpdate.DataType = "TestSampleLeadMaterialLocalization";
                lastSequenceUpdate.SequenceNumber = sequenceNumber;
                dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                // Committing here stores the batch's changes and its tracking row together.
                transaction.Call(x => x.Commit());
            }
            catch
            {
                // Rollback discards every record of this batch along with the tracking update. The
                // rethrow then travels through Get to Start's error handler.
                transaction.Call(x => x.Rollback());
                throw;
            }
        }
        #endregion
    }
}
