/*
 * Downloads test sample lead type localization records from the server in batches and applies them
 * to the local store. Start reads the stored sequence number for this data type, then calls Get in
 * a loop. Each Get call requests the next batch after that number, saves it, moves the number
 * forward through its ref parameter and reports progress. SaveTestSampleLeadTypeLocalizations
 * deletes or adds/updates each row and stores the new tracking sequence number in one transaction,
 * and rolls back on any failure. The loop ends on an empty or short batch or when the connection
 * is lost.
 */
using Castle.Core.Logging;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data.Translations;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace DSMSync.Processes.Data
{
    internal class TestSampleLeadTypeLocalizationDownloadProcess : DataProcessBase
    {
        /// <summary>
        /// Used only to record the lead type and language codes of a row that fails to save, just
        /// before the exception is rethrown.
        /// </summary>
        private readonly ILogger logger;

        /// <summary>
        /// Get the friendly message key. This will be translated before being shown to the end users.
        /// </summary>
        public override string MessageKey
        {
            get
            {
                // Returns text already looked up in TranslationDictionary: the localized entity
                // name and the download word, joined by one space.
                return TranslationDictionary.GetText("SYNC_TESTSAMPLELEADTYPELOCALIZATION")
                       + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");
            }
        }

        /// <summary>
        /// Get the process type
        /// </summary>
        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.TestSampleLeadTypeLocalizationDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                // Both listed processes supply data that these rows refer to, since each
                // localization row carries a lead type code and a three-letter language code.
                return new List<ProcessTypes> { ProcessTypes.LanguageDownload, ProcessTypes.TestSampleLeadTypeDownload };
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TestSampleLeadTypeLocalizationDownloadProcess"/> class.
        /// </summary>
        public TestSampleLeadTypeLocalizationDownloadProcess(ILogger logger)
            : base(ServiceLifeStyle.NoCache)
        {
            this.logger = logger;
        }
         
        /// <summary>
        /// Start downloading the test sample lead type localizations.
        /// </summary>
        /// <param name="count">The total count</param>
        public override void Start(int count)
        {
            // Reset first, so a run with nothing to download reports that the database was not
            // changed.
            UpdatedDatabase = false;

            // A zero count completes at once with the "none available" message and false, before
            // any service client is created.
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADTYPELOCALIZATION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            // Set before anything is fetched, so it stays true even when the download later fails
            // or the connection drops.
            UpdatedDatabase = true;

            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count.ToString() + " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADTYPELOCALIZATION") + "(s)");

            // Created outside the try block, so a failure here propagates without OnError being
            // raised.
            var testSampleLeadTypeLocalizationService = InitializeServiceClient<ITestSampleLeadService>();

            try
            {
                // Reads the stored tracking record for this data type. When there is none, the
                // sequence number starts at 0.
                var data = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool("TestSampleLeadTypeLocalization", null)).FirstOrDefault();

                int current = 0;
                // Starting at 1 only makes the first loop pass run; after that, pass holds the
                // size of the last batch.
                int pass = 1;
                int sequenceNumber = (data != null ? data.SequenceNumber : 0);

                while (pass > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    // Get returns the number of rows in this batch and raises sequenceNumber to
                    // the highest one it saved, so the next request continues from there.
                    pass = Get(current, count, ref sequenceNumber, testSampleLeadTypeLocalizationService);

                    current = current + pass;

                    // A short batch means the server has nothing more. With BatchDownloadSize 100,
                    // batches of 100, 100 and 37 give three requests and current 237, and no
                    // fourth request is made.
                    if (pass < BatchDownloadSize)
                        break;
                }

                // Checked after the loop. Batches saved before the connection dropped stay
                // committed, but the run is still reported as an error.
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                }
                else
                {
                    // Reports the number of rows actually downloaded, which may differ from the
                    // count passed in.
                    OnCompleted(current.ToString() + " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADTYPELOCALIZATION") +
                                "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                }
            }
            catch (Exception ex)
            {
                // The error is reported to listeners and then rethrown, so the caller also sees
                // the failure.
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") +
                        " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADTYPELOCALIZATION") + "s", ex, true);
                throw;
            }
        }

        /// <summary>
        /// Get the data from service.
        /// </summary>
        /// <param name="current">The current.</param>
        /// <param name="totalCount">The total count.</param>
        /// <param name="sequenceNumber">The sequence number.</param>
        /// <param name="service">The service.</param>
        /// <returns>Count of the data entities</returns>
        private int Get(int current, int totalCount, ref int sequenceNumber, ITestSampleLeadService service)
        {
            // Sends the last known sequence number and the batch size, so each call continues
            // where the previous batch ended.
            var testSampleLeadTypeLocalizations = service.GetTestSampleLeadTypeLocalizations(sequenceNumber, BatchDownloadSize);

            if (testSampleLeadTypeLocalizations.Any())
            {
                // Saved before sequenceNumber moves, so a failed save leaves the caller's sequence
                // number unchanged.
                SaveTestSampleLeadTypeLocalizations(testSampleLeadTypeLocalizations);

                // Max is used, so the order in which the service returns the rows does not matter.
                sequenceNumber = testSampleLeadTypeLocalizations.Max(x => x.SequenceNumber);

                // current is a local copy here. With 200 already downloaded and a batch of 37 it
                // becomes 237, and progress shows "237/250" when the total is 250.
                current += testSampleLeadTypeLocalizations.Count;

                //actively inform the UI for the status.
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " +
                    current.ToString() + "/" + totalCount.ToString() + " " +
                    TranslationDictionary.GetText("SYNC_TESTSAMPLELEADTYPELOCALIZATION") + "(s)");
            }

            // Returns 0 for an empty batch, which ends the loop in Start.
            return testSampleLeadTypeLocalizations.Count;
        }

        /// <summary>
        /// Save the testSampleLeadType localization from server.
        /// </summary>
        /// <param name="testSampleLeadTypeLocalizations">testSampleLeadType localization list</param>
        private void SaveTestSampleLeadTypeLocalizations(IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.TestSampleLeadTypeLocalization> testSampleLeadTypeLocalizations)
        {
            var transactionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var testSampleLeadTypeProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITestSampleLeadTypeProcess>();
            var dataTypeProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            // Declared outside the loop, so the catch block can log the codes of the row that
            // failed.
            string leadTypeCode = String.Empty;
            string languageCode = String.Empty;
            string description = String.Empty;

            try
            {
                // Holds the sequence number of the last row in iteration order. This is the value
                // written to the tracking record.
                var lastSequenceNumber = 0;

                // One transaction covers every row change and the tracking update, so a batch is
                // either fully applied with its new sequence number or not applied at all.
                transactionProcess.Call(x => x.BeginTransaction());

                foreach (var localizationData in testSampleLeadTypeLocalizations)
                {
                    leadTypeCode = localizationData.TestSampleLeadType;
                    languageCode = localizationData.ThreeLetterLanguageCode;
                    description = localizationData.Description;

                    try
                    {
                        // A deleted row is removed by lead type and language code. Any other row
                        // is added or updated, with arguments in the order language, description,
                        // lead type.
                        if (localizationData.Deleted)
                        {
                            testSampleLeadTypeProcess.Call(x => x.DeleteTestSampleLeadTypeLocalization(leadTypeCode, languageCode));
                        }
                        else
                        {
                            testSampleLeadTypeProcess.Call(x => x.AddUpdateTestSampleLeadTypeLocalization(languageCode, description, leadTypeCode));
                        }

                        lastSequenceNumber = localizationData.SequenceNumber;
                    }
                    catch (Exception)
                    {
                        logger.Error("An error occurred processing TestSampleLeadTypeLocalization data. Server TestSampleLeadType Code: " + leadTypeCode + ", Server Language Code: " + languageCode);
                        // The rethrow reaches the outer catch, which rolls back the whole batch.
                        throw;
                    }
                }


                // Reuses the existing tracking record for this data type, or creates a new one
                // when none exists yet.
                var lastSequenceUpdate = dataTypeProcess.Call(x => x.GetByTypeAndServiceTool("TestSampleLeadTypeLocalization", null)).FirstOrDefault()
                    ?? dataTypeProcess.Call(x => x.InitializeDataUpdateTracking());
                // Set in case the record was newly created, so it can be found by type on the next
                // run.
                lastSequenceUpdate.DataType = "TestSampleLeadTypeLocalization";
                lastSequenceUpdate.SequenceNumber = lastSequenceNumber;
                dataTypeProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));
                // Commits only after every row and the tracking record have been saved.
                transactionProcess.Call(x => x.Commit());
            }
            catch
            {
                // Any failure, including one while saving the tracking record, rolls back the
                // batch before the exception goes on to Get and Start.
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
