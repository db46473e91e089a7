/*
 * Downloads test sample lead material size changes from the test sample lead service in batches
 * and applies them to the local database. Start resumes from the sequence number stored in the
 * data update tracking row for "TestSampleLeadMaterialSize". It then loops over Get, which fetches
 * a batch, passes it to SaveTestSampleLeadMaterialSizes and moves the sequence number forward by
 * ref. Each batch is applied in one transaction with its tracking row update, so after a failure
 * the next run resumes after the last committed batch. Status reaches the base class through
 * OnStarted, OnProgress, OnCompleted and OnError.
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
    /// Represents the process for the downloading of test sample lead material sizes.
    /// </summary>
    internal class TestSampleLeadMaterialSizeDownloadProcess : DataProcessBase
    {
        #region Fields

        /// <summary>
        /// Used only while saving, to log the lead material code and size of the record that
        /// failed.
        /// </summary>
        private readonly ILogger logger;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the text to be displayed when the process is executing
        /// </summary>
        public override String MessageKey
        {
            // Joins two translated strings with a space, looked up again on each read.
            get { return TranslationDictionary.GetText("SYNC_TESTSAMPLELEADMATERIALSIZE") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        /// <summary>
        /// Gets the process type.
        /// </summary>
        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.TestSampleLeadMaterialSizeDownload; }
        }

        /// <summary>
        /// Gets any process type dependendencies.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            // Declares the lead material download as the only prerequisite of this process.
            get { return new List<ProcessTypes> { ProcessTypes.TestSampleLeadMaterialDownload }; }
        }


        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new TestSampleLeadMaterialSizeDownloadProcess.
        /// </summary>
        /// <param name="logger">An ILogger instance</param>
        public TestSampleLeadMaterialSizeDownloadProcess(ILogger logger)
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
            // Set false for the empty case and true before fetching, so it remains true if a later
            // batch fails.
            UpdatedDatabase = false;

            // A zero count completes immediately with a "none available" message, without creating
            // a service client.
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADMATERIALSIZE") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            UpdatedDatabase = true;
            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADMATERIALSIZE") + "(s)");

            var service = InitializeServiceClient<ITestSampleLeadService>();
            try
            {
                // This tracking row is saved within each batch's transaction, so its sequence
                // number belongs to the last committed batch.
                var lastUpdate = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool
                ("TestSampleLeadMaterialSize", null)).FirstOrDefault();

                var current = 0;
                // Starts at 1 only so that the loop is entered for the first fetch.
                var updateCount = 1;
                // If no tracking row exists, the first request passes sequence number 0.
                var sequenceNumber = lastUpdate?.SequenceNumber ?? 0;

                // count stays constant here and only guards entry. The loop stops on an empty
                // batch, on one smaller than BatchDownloadSize, or on a lost connection. Example:
                // with a batch size of 100 and 130 pending sizes, batches of 100 and 30 are
                // fetched, and current ends at 130.
                while (updateCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    // Get returns the number of records in the batch; current is advanced here
                    // because Get only changes its own copy.
                    updateCount = Get(current, count, ref sequenceNumber, service);
                    current += updateCount;

                    if (updateCount < BatchDownloadSize)
                        break;
                }

                // A lost connection is reported as an error, while the batches already committed
                // are kept.
                if (ServiceAccess.ConnectionLost)
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                else
                    OnCompleted(current + " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADMATERIALSIZE") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
            }
            catch (Exception ex)
            {
                // Reports the failure and rethrows so that the caller sees the exception too.
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADMATERIALSIZE") + "s", ex, true);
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
            // Sends the last applied sequence number and the batch size to the service.
            var results = service.GetTestSampleLeadMaterialSizes(sequenceNumber, BatchDownloadSize);
            if (results.Any())
            {
                SaveTestSampleLeadMaterialSizes(results);
                // The largest sequence number of the batch becomes the next request's starting
                // point. Example: numbers 31 to 60 leave sequenceNumber at 60.
                sequenceNumber = results.Max(x => x.SequenceNumber);

                // current is passed by value, so this total only serves the progress message. For
                // example, 100 done plus 30 reports 130/totalCount.
                current += results.Count;
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADMATERIALSIZE") + "(s)");
            }

            return results.Count;
        }

        /// <summary>
        /// Saves the test sample lead material sizes.
        /// </summary>
        /// <param name="testSampleLeadMaterialSizes">The test sample lead material sizes.</param>
        private void SaveTestSampleLeadMaterialSizes(IEnumerable<TestSampleLeadMaterialSize> testSampleLeadMaterialSizes)
        {
            var transaction = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var testSampleLeadMaterialSizeProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITestSampleLeadMaterialSizeProcess>();
            var dataUpdateTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            // Declared before the try so that the catch can report the values of the record being
            // applied.
            var leadMaterialCode = string.Empty;
            var size = string.Empty;

            try
            {
                var sequenceNumber = 0;
                // One transaction covers all size changes of the batch and the tracking update.
                transaction.Call(x => x.BeginTransaction());

                foreach (var testSampleLeadMaterialSize in testSampleLeadMaterialSizes)
                {
                    leadMaterialCode = testSampleLeadMaterialSize.TestSampleLeadMaterial;
                    size = testSampleLeadMaterialSize.Size;

                    try
                    {
                        // A size is identified by lead material code and size for both the delete
                        // and the add or update.
                        if (testSampleLeadMaterialSize.Deleted)
                        {
                            testSampleLeadMaterialSizeProcess.Call(x => x.DeleteTestSampleLeadMaterialSize(leadMaterialCode, size));
                        }
                        else
                        {
                            testSampleLeadMaterialSizeProcess.Call(x => x.AddUpdateTestSampleLeadMaterialSize(leadMaterialCode, size));
                        }
                        // The tracking row receives the sequence number of the last record applied
                        // in enumeration order.
                        sequenceNumber = testSampleLeadMaterialSize.SequenceNumber;
                    }
                    catch (Exception)
                    {
                        // Logs the failing record, then rethrows so that the outer catch rolls
                        // back the batch.
                        logger.Error("An error occurred processing TestSampleLeadMaterialSize data. Server TestSampleLeadMaterial Code: " + leadMaterialCode + ", Server Size: " + size);
                        throw;
                    }
                }

                // Record the last update.
                var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool
                    ("TestSampleLeadMaterialSize", null)).FirstOrDefault() ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());

                // The row may be newly initialized, so its data type is assigned each time.
                lastSequenceUpdate.DataType = "TestSampleLeadMaterialSize";
                lastSequenceUpdate.SequenceNumber = sequenceNumber;
                dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                // The commit stores the batch's size changes and its tracking row together.
                transaction.Call(x => x.Commit());
            }
            catch
            {
                // Rolling back undoes the whole batch and the tracking update. The rethrow then
                // reaches Start's error handler through Get.
                transaction.Call(x => x.Rollback());
                throw;
            }
        }
        #endregion
    }
}
