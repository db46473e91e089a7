/*
 * Uploads changed model automatic weighing configurations to the device sync service as one step
 * of a data synchronization run. Start fetches the changed items through a proxy, converts each
 * one to a service entity and uploads it through IDeviceSyncService. It reports progress after
 * each upload. Any failure is logged, reported through OnError and rethrown. The process declares
 * ModelDownload as a dependency.
 */
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Device.SyncService.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DSMSync.Processes.Data
{
    class ModelAutomaticWeighingConfigurationUploadProcess : DataProcessBase
    {
        /// <summary>
        /// The service is resolved from the service locator on first use, so a run with no changed
        /// items never looks it up.
        /// </summary>
        private Lazy<IDeviceSyncService> DeviceSyncService;
        private const string SyncAWIModel = "SYNC_MODELAUTOMATICWEIGHINGCONFIGURATION";

        public ModelAutomaticWeighingConfigurationUploadProcess()
        {
            DeviceSyncService = new Lazy<IDeviceSyncService>(() => Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IDeviceSyncService>());
        }

        public override string MessageKey
        {
            get
            {
                // The display text joins two translated strings with a space.
                return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(SyncAWIModel) + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_UPLOAD");
            }
        }

        public override ProcessTypes ProcessType
        {
            get
            {
                return ProcessTypes.ModelAutomaticWeighingConfigurationUpload;
            }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                // ModelDownload is listed as the only process this upload depends on.
                return new List<ProcessTypes>() { ProcessTypes.ModelDownload };
            }
        }

        /// <summary>
        /// count is used only in the start and progress messages; the number of items actually
        /// uploaded comes from the changed list.
        /// </summary>
        public override void Start(Int32 count)
        {
            // One correlation id is shared by every request and log line in this run.
            var correlationId = Guid.NewGuid().ToString();
            var message = $"{BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_UPLOADING")} {count} {BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(SyncAWIModel)}(s)";
            this.OnStarted(message);
            Logger.Info($"{correlationId}: {message}");
            try
            {
                var changedModelAutomaticWeighingItems = Proxy.Current.Factory.CreateProxy<IModelAutomaticWeighingConfigurationProcess>().Call(function => function.GetChangedModelAutomaticWeighingConfigurations()).ToList();

                var current = 0;
                var automaticWeighingCatalogItemsToSend = new List<AutomaticWeighingConfiguration>();
                // Send runs after every Add and clears the list, so each request carries exactly
                // one configuration; three changed items mean three requests, with progress 1, 2
                // and 3.
                foreach (var item in changedModelAutomaticWeighingItems)
                {
                    var AWItem = Translations.ModelAutomaticWeighingConfigurationTranslations.ToServiceEntity(item);
                    automaticWeighingCatalogItemsToSend.Add(AWItem);
                    current = this.Send(current, count, automaticWeighingCatalogItemsToSend, correlationId);
                }

                // The completion message counts the fetched items rather than count.
                message = $"{changedModelAutomaticWeighingItems.Count} {BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(SyncAWIModel)}(s) {BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_UPLOADED")}";

                this.OnCompleted(message, false);
                Logger.Info($"{correlationId}: {message}");
            }
            catch (Exception ex)
            {
                var logmessage = $"{BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ERROR")} {BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_UPLOADING")} {BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DEVICEWEIGHINGCONFIGURATION")}s";
                Logger.Error($"{correlationId}: {logmessage}", ex);
                // The error is reported to listeners and then rethrown, so the caller also sees
                // the failure.
                this.OnError(logmessage, ex, true);
                throw;
            }
        }

        private int Send(int current, int totalCount, List<AutomaticWeighingConfiguration> itemsToSend, string correlationId)
        {
            // The technician id comes from the configured user name, and the upload blocks until
            // the async call finishes.
            var sendRequest = new SendAWIModelConfigurationsSendRequest() { TechnicianId = DSMUtilities.Utilities.ConfigurationData.UserName };
            sendRequest.AutomaticWeighingConfigurations.AddRange(itemsToSend);
            (this.DeviceSyncService.Value.UploadAWIModelConfigurationAsync(sendRequest, correlationId)).GetAwaiter().GetResult();
            // Adding itemsToSend.Count before clearing keeps the running total right; with a batch
            // of one, current rises by one per call.
            current += itemsToSend.Count;
            var message = $"{BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_UPLOADED")} {current}/{totalCount} {BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(SyncAWIModel)}(s)";
            this.OnProgress(current, totalCount, message);
            Logger.Info($"{correlationId}: {message}");
            // The shared list is cleared so the next call sends only newly added items.
            itemsToSend.Clear();
            return current;
        }
    }
}
