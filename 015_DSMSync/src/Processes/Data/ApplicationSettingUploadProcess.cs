/*
 * Uploads locally changed application settings to the server in batches. Start fetches the changed
 * settings, translates each into the service entity and collects it in a list. Whenever the list
 * reaches BatchUploadSize, Send transmits it, reports progress and clears the list for reuse.
 * Whatever remains after the loop is sent as a final batch unless the connection was lost. The
 * process has no dependencies.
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
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

namespace DSMSync.Processes.Data
{
    public class ApplicationSettingUploadProcess : DataProcessBase
    {
        private readonly ILogger _logger;

        public ApplicationSettingUploadProcess(ILogger logger)
            : base(ServiceLifeStyle.Reuse)
        {
            _logger = logger;
        }

        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_APPLICATIONSETTING") + " " + TranslationDictionary.GetText("SYNC_UPLOAD"); }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ApplicationSettingUpload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get { return new List<ProcessTypes>(); }
        }

        public override void Start(int count)
        {
            // A zero count finishes at once; otherwise the totals shown come from the fetched
            // list's Count, not from count.
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_APPLICATIONSETTING") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORUPLOAD"));
                return;
            }

            var service = InitializeServiceClient<IApplicationSettingService>();

            try
            {
                var appSettingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IApplicationSettingProcess>();

                // Count is read from this result several times, so it must support Count as well
                // as enumeration.
                var applicationSettings = appSettingProcess.Call(x => x.GetChangedApplicationSettings());

                // send settings in batches
                var currentProgress = 0;
                var applicationSettingToSend = new List<ApplicationSetting>();
                foreach (var setting in applicationSettings)
                {
                    // Checked before each item; items already queued when the connection drops are
                    // not sent.
                    if (ServiceAccess.ConnectionLost)
                        break;

                    var applicationSetting = ApplicationSettingTranslations.ToServiceEntity(setting);
                    applicationSettingToSend.Add(applicationSetting);

                    // Example with BatchUploadSize 50 and 120 changed settings: batches of 50 and
                    // 50 go out in the loop, and the remaining 20 are sent after it.
                    if (applicationSettingToSend.Count >= BatchUploadSize)
                    {
                        // Send clears the shared list, so the next item starts a new batch.
                        currentProgress = Send(currentProgress, applicationSettings.Count, applicationSettingToSend, service);
                    }
                }

                if (ServiceAccess.ConnectionLost)
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                else
                {
                    // send anything left over
                    Send(currentProgress, applicationSettings.Count, applicationSettingToSend, service);

                    // The completion message reports the full number of changed settings.
                    OnCompleted(applicationSettings.Count + " " + TranslationDictionary.GetText("SYNC_APPLICATIONSETTING") + "(s) " + TranslationDictionary.GetText("SYNC_UPLOADED"), false);
                }
            }
            catch (Exception ex)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_UPLOADING") + " " + TranslationDictionary.GetText("SYNC_APPLICATIONSETTING") + "s", ex, true);
                // The failure is reported and the exception rethrown to the caller.
                throw;
            }
        }

        /// <summary>
        /// Returns the running total after this batch; the list passed in is emptied before
        /// returning, so the caller must not expect to keep its contents.
        /// </summary>
        private int Send(int current, int totalCount, List<ApplicationSetting> applicationSettingToSend,IApplicationSettingService service)
        {
            // Each queued setting is logged on its own line, including its value.
            _logger.Info("Sending ApplicationSettings: " + string.Join(Environment.NewLine, applicationSettingToSend?.Select(item =>
            $"ServerID: {item.ServerID}, Sequence: {item.SequenceNumber}, IsGlobal: {!item.TechnicianSpecific} App: {item.Application}, Key1: {item.Key1}, Key2: {item.Key2}, Value: {item.Value}, LastUpdate: {item.LastUpdateTimeUtc}")));
            
            service.SendApplicationSetting(DSMUtilities.Utilities.ConfigurationData.UserName, applicationSettingToSend);

            current += applicationSettingToSend.Count;
            OnProgress(current, totalCount,
                TranslationDictionary.GetText("SYNC_UPLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_APPLICATIONSETTING") + "(s)");
            applicationSettingToSend.Clear();

            return current;
        }
    }
}
