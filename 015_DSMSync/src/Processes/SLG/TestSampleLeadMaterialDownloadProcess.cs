/*
 * Downloads test sample lead materials from the test sample lead service in batches and applies
 * them locally. Start resumes from the sequence number stored under "TestSampleLeadMaterial", and
 * each call to Get fetches one batch from that number, saves it and advances the number to the
 * batch's highest value. SaveTestSampleLeadMaterials deletes or adds/updates each material by code
 * and then stores a sequence number in the tracking record, between one BeginTransaction and
 * Commit that is rolled back on any failure. The injected logger records the code of a material
 * whose processing fails. The loop ends on an empty or short batch or on a lost connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Logging;
using BELDAVIK.Core;
using BELDAVIK.WPF.Core.Common;
using DSMSync.Processes.Data;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using DSMUtilities;
using static DSMUtilities.Utilities;
using DSMApplication.Service.Utilities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace DSMSync.Processes.SLG
{
    internal class TestSampleLeadMaterialDownloadProcess : DataProcessBase
    {
        /// <summary>
        /// Supplied through the constructor; used only to log the code of a material that failed to
        /// save.
        /// </summary>
        private readonly ILogger logger;

        public override string MessageKey
            => TranslationDictionary.GetText("SYNC_TESTSAMPLELEADMATERIAL") + " " +
               TranslationDictionary.GetText("SYNC_DOWNLOAD");

        public override ProcessTypes ProcessType => ProcessTypes.TestSampleLeadMaterialDownload;
        
        public TestSampleLeadMaterialDownloadProcess(ILogger logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// No prerequisite processes; a new empty list is returned on each access.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>();

        public override void Start(int count)
        {
            // we reset the update flag
            UpdatedDatabase = false;

            // A zero count finishes at once without calling the service, and UpdatedDatabase stays
            // false.
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADMATERIAL") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"));
                return;
            }

            // we set the update flag
            UpdatedDatabase = true;

            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADMATERIAL") + "(s)");

            var service = InitializeServiceClient<ITestSampleLeadService>();

            try
            {
                // Without a tracking row, the sequence number falls back to 0 and downloading
                // starts from the beginning.
                var dataUpdate =
                    DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>()
                        .Call(x => x.GetByTypeAndServiceTool("TestSampleLeadMaterial", null)).FirstOrDefault();
                var totalCount = 0;
                // Set to 1 only so the loop runs its first pass.
                var nextResultsSize = 1;
                var sequenceNumber = dataUpdate?.SequenceNumber ?? 0;

                // count feeds progress messages; how many rows are fetched depends on the batches
                // the service returns.
                while (nextResultsSize > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    nextResultsSize = Get(totalCount, count, ref sequenceNumber, service);
                    // Running total of saved rows, used for progress and the final message. With a
                    // batch size of 50, two full batches and one of 20 give 50, 100 and 120, and
                    // the 20-row batch ends the loop.
                    totalCount += nextResultsSize;

                    // If we have less than we ask for, should be ok to end here.
                    if (nextResultsSize < BatchDownloadSize)
                    {
                        break;
                    }
                }

                // Batches saved before the connection dropped remain committed; the run is
                // reported as an error instead of completed.
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                    return;
                }

                OnCompleted(totalCount + " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADMATERIAL") + "(s) " +
                            TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
            }
            catch (Exception e)
            {
                OnError(
                    TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") +
                    " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADMATERIAL") + "s", e, true);
                // Rethrown after the error is reported, so callers still see the exception.
                throw;
            }
        }

        private int Get(int current, int totalCount, ref int sequenceNumber, ITestSampleLeadService service)
        {
            var testSampleLeadMaterials = service.GetTestSampleLeadMaterials(sequenceNumber, BatchDownloadSize);
            if (testSampleLeadMaterials.Any())
            {
                SaveTestSampleLeadMaterials(testSampleLeadMaterials);
                // Passing the highest sequence number back by ref sets where the next request
                // starts.
                sequenceNumber = testSampleLeadMaterials.Max(x => x.SequenceNumber);
                current += testSampleLeadMaterials.Count;
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADMATERIAL") + "(s)");
            }
            // An empty batch returns 0, which stops the caller's loop.
            return testSampleLeadMaterials.Count;
        }

        private void SaveTestSampleLeadMaterials(IEnumerable<TestSampleLeadMaterial> testSampleLeadMaterials)
        {
            var trans = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var testSampleLeadMaterialServ =
                DSMUtilities.Proxy.Current.Factory.CreateProxy<ITestSampleLeadMaterialProcess>();
            var dataUpdateTrackingServ = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            // Declared outside the loop so the catch block below can log the code of the item
            // being processed.
            string leadMaterialCode = string.Empty;
            string description = string.Empty;

            try
            {
                var sequenceNumber = 0;

                trans.Call(x => x.BeginTransaction());

                foreach (var testSampleLeadMaterial in testSampleLeadMaterials)
                {
                    // save each testSampleLeadMaterial within a transaction
                    leadMaterialCode = testSampleLeadMaterial.Code;
                    description = testSampleLeadMaterial.Description;
                    try
                    {
                        if (testSampleLeadMaterial.Deleted)
                        {
                            // Deleted materials are removed by code; the rest are added or updated
                            // with their description.
                            testSampleLeadMaterialServ.Call(x => x.DeleteTestSampleLeadMaterial(leadMaterialCode));
                        }
                        else
                        {
                            testSampleLeadMaterialServ.Call(x => x.AddUpdateTestSampleLeadMaterial(leadMaterialCode, description));
                        }

                        // Set only after the item's call succeeds, so it holds the last item's
                        // sequence number when the loop finishes.
                        sequenceNumber = testSampleLeadMaterial.SequenceNumber;
                    }
                    catch (Exception)
                    {
                        // Logs which code failed, then rethrows so the outer handler rolls back
                        // the entire batch.
                        logger.Error("An error occurred processing TestSampleLeadMaterial data with code: "+ leadMaterialCode);
                        throw;
                    }
                }

                // Reuses the existing tracking record, or initializes one on the first sync.
                var lastSequenceUpdate =
                    dataUpdateTrackingServ.Call(x => x.GetByTypeAndServiceTool("TestSampleLeadMaterial", null))
                        .FirstOrDefault() ?? dataUpdateTrackingServ.Call(x => x.InitializeDataUpdateTracking());

                lastSequenceUpdate.DataType = "TestSampleLeadMaterial";
                lastSequenceUpdate.SequenceNumber = sequenceNumber;

                dataUpdateTrackingServ.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                trans.Call(x => x.Commit());
            }
            catch
            {
                // The rollback covers the material changes and the tracking update together, so a
                // failed batch is fetched again from the previous resume point on the next run.
                trans.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
