/*
 * Downloads application settings from the server in batches and stores them locally, resuming from
 * the last saved sequence number. Start reads that number from data update tracking, then loops
 * over Get. Get asks the service for the settings after that number and passes each non-empty
 * batch to SaveApplicationSetting. SaveApplicationSetting writes the batch and the new tracking
 * value in one local transaction, then moves the caller's sequence number forward through the ref
 * parameter, so the next request continues after the last saved item. ApplicationSettingUpload is
 * declared as a dependency of this process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Logging;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data.Translations;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

namespace DSMSync.Processes.Data
{
    public class ApplicationSettingDownloadProcess : DataProcessBase
    {
        private readonly ILogger _logger;

        public ApplicationSettingDownloadProcess(ILogger logger)
            : base(ServiceLifeStyle.Reuse)
        {
            _logger = logger;
        }

        /// <summary>
        /// Reads the stored tracking record for "ApplicationSetting" with no service tool; when no
        /// record exists, the result is 0 and the download starts from the beginning.
        /// </summary>
        private static long GetSequenceNumberData()
        {
            return DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>()
                .Call(x => x.GetByTypeAndServiceTool("ApplicationSetting", null)).FirstOrDefault()?.SequenceNumber ?? 0;
        }

        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_APPLICATIONSETTING") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ApplicationSettingDownload; }
        }

        /// <summary>
        /// A new one-item list is built on each read, naming the upload process as the
        /// prerequisite.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get { return new List<ProcessTypes> { ProcessTypes.ApplicationSettingUpload }; }
        }

        public override void Start(int count)
        {
            // A zero count finishes at once without creating a service client or touching tracking
            // data.
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_APPLICATIONSETTING") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"));
                return;
            }
            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_APPLICATIONSETTING") + "(s)");
            
            // batchCount starts at 1 only so the loop condition passes on the first round; count
            // is never reduced inside the loop.
            var batchCount = 1;
            var totalDownloaded = 0;
            var batchSize = BatchDownloadSize;

            var service = InitializeServiceClient<IApplicationSettingService>();

            try
            {
                var techId = DSMUtilities.Utilities.ConfigurationData.UserName;
                var sequenceNumber = GetSequenceNumberData();

                // Example with count 250 and batchSize 100: batches of 100, 100 and 50 arrive, and
                // the 50 is below batchSize, so the loop breaks with totalDownloaded 250. A full
                // final batch causes one more request, which returns 0 and ends the loop.
                while ((batchCount > 0) && (count > 0) && (!ServiceAccess.ConnectionLost))
                {
                    batchCount = Get(totalDownloaded, count, batchSize, ref sequenceNumber, techId, service);
                    totalDownloaded += batchCount;
                    if (batchCount < batchSize) //set it as complete if less than batch size
                        break;
                }

                // Connection loss is reported as an error even when some batches were already
                // saved and committed.
                if (ServiceAccess.ConnectionLost)
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                else
                    OnCompleted(totalDownloaded + " " + TranslationDictionary.GetText("SYNC_APPLICATIONSETTING") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
            }
            catch (Exception ex)
            {
                // The error is reported and then rethrown, so the caller also receives the
                // exception.
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_APPLICATIONSETTING") + "s", ex, true);
                throw;
            }
        }

        /// <summary>
        /// progress is the total before this batch; the return value is this batch's size, and 0
        /// means the server had nothing after sequenceNumber.
        /// </summary>
        private int Get(int progress, int totalCount, int batchSize, ref long sequenceNumber,
            string technicianNumber, IApplicationSettingService service)
        {
            var applicationSettingsToSave = service.GetBatchApplicationSettingData(technicianNumber, sequenceNumber, batchSize);

            // An empty batch returns before any save, so sequenceNumber and the tracking record
            // stay unchanged.
            if (!applicationSettingsToSave.Any())
                return applicationSettingsToSave.Count;
            
            // Saving runs before progress is reported, so a failed save propagates without a
            // progress update for that batch.
            SaveApplicationSetting(applicationSettingsToSave, ref sequenceNumber);

            progress += applicationSettingsToSave.Count;
            OnProgress(progress, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + progress + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_APPLICATIONSETTING") + "(s)");

            return applicationSettingsToSave.Count;
        }

        /// <summary>
        /// All writes for one batch share a single transaction: every setting is added or updated,
        /// then the tracking record is written, and any failure rolls all of them back.
        /// </summary>
        private void SaveApplicationSetting(IEnumerable<ApplicationSetting> applicationSetting, ref long sequenceNumber)
        {
            var transactionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var applicationSettingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IApplicationSettingProcess>();
            var dataUpdateTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                // After the loop this holds the sequence number of the last item in enumeration
                // order, not necessarily the highest.
                var currentSeqNumber = 0L;

                transactionProcess.Call(x => x.BeginTransaction());

                foreach (var setting in applicationSetting)
                {
                    // Every field, including the setting value, is written to the info log.
                    _logger.Info($"Saving ApplicationSetting: ServerID: {setting.ServerID}, Sequence: {setting.SequenceNumber}, IsGlobal: {!setting.TechnicianSpecific} " +
                                    $"App: {setting.Application}, Key1: {setting.Key1}, Key2: {setting.Key2}, Value: {setting.Value}, LastUpdate: {setting.LastUpdateTimeUtc}");
                    var clientApplicationSettingDownload = new ApplicationSettingContract(setting.ServerID, setting.TechnicianSpecific, setting.Application,
                                                                                              setting.Key1, setting.Key2, setting.Value, false, setting.LastUpdateTimeUtc);
                    

                    applicationSettingProcess.Call(x => x.AddUpdateApplicationSettingDownload(clientApplicationSettingDownload));

                    currentSeqNumber = setting.SequenceNumber;
                }

                // UPDATE LAST SEQUENCE NUMBER RECEIVED
                var lastSequenceUpdate = dataUpdateTrackingProcess.Call(x => x.GetByTypeAndServiceTool("ApplicationSetting", null)).FirstOrDefault()
                                         ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());

                // The tracking record is either the existing one or a freshly initialized one, so
                // the data type is set on every save.
                lastSequenceUpdate.DataType = "ApplicationSetting";
                lastSequenceUpdate.SequenceNumber = (int) currentSeqNumber;
                dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                // The caller's sequence number is updated before Commit; if Commit throws, the
                // catch rolls back and rethrows, and Start's catch then ends the run.
                sequenceNumber = currentSeqNumber;
                transactionProcess.Call(x => x.Commit());
            }
            catch
            {
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
