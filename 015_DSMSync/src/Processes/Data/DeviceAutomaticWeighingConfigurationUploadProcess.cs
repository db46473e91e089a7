/*
 * Fetches the changed automatic weighing configurations through a proxy, converts each one to a
 * service entity and uploads it through the lazily resolved device sync service. Start reports the
 * started, progress, completed and error events and logs each step under one correlation id per
 * run. Send holds the upload step and updates the running total that Start passes back in on each
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Logging;
using BELDAVIK.WPF.Core.Common;
using DSMSync.Processes.Data.Translations;
using DSMUtilities;
using static DSMUtilities.Utilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Device.SyncService.Models;

namespace DSMSync.Processes.Data
{
    internal class DeviceAutomaticWeighingConfigurationUploadProcess : DataProcessBase
    {
        /// <summary>
        /// Both services are resolved from the service locator only when Value is first read, so
        /// constructing the process does no container lookup.
        /// </summary>
        private Lazy<IDeviceSyncService> DeviceSyncService;
        private Lazy<ILogger> Logger;
        private const string SyncAWIDevice = "SYNC_DEVICEAUTOMATICWEIGHINGCONFIGURATION";

        public DeviceAutomaticWeighingConfigurationUploadProcess()
        {
            DeviceSyncService = new Lazy<IDeviceSyncService>(() => Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IDeviceSyncService>());
            Logger = new Lazy<ILogger>(() => Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>());
        }

        public override string MessageKey
        {
            get
            {
                // Builds the display text from the translated item name followed by the translated
                // upload word.
                return TranslationDictionary.GetText(SyncAWIDevice) + " " + TranslationDictionary.GetText("SYNC_UPLOAD");
            }
        }

        public override ProcessTypes ProcessType { get { return ProcessTypes.DeviceAutomaticWeighingConfigurationUpload; } }

        /// <summary>
        /// Declares DeviceDownload as the process this upload depends on.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>() { ProcessTypes.DeviceDownload };

        public override void Start(int count)
        {
            // A new GUID per run prefixes every log line, so the entries of one run can be
            // grouped.
            string correlationId = Guid.NewGuid().ToString();
            {
                String startMessage = String.Format("{0} {1} {2}(s)", TranslationDictionary.GetText("SYNC_UPLOADING"), count, TranslationDictionary.GetText(SyncAWIDevice));
                this.OnStarted(startMessage);
                Logger.Value.Info(correlationId + ": " + startMessage);
                try
                {
                    var changedAWIDeviceConfigurations = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceAutomaticWeighingConfigurationProcess>()
                        .Call(x =>
                        {
                            return x.GetChangedDeviceAutomaticWeighingConfigurations();
                        }).ToList();

                    int current = 0;
                    List<AutomaticWeighingConfiguration> itemsToSend = new List<AutomaticWeighingConfiguration>();

                    // Send runs right after each Add and clears the list, so every request carries
                    // exactly one configuration; with three changed items, three requests go out
                    // and progress reads 1/count, 2/count, 3/count.
                    foreach (var deviceAWIConfiguration in changedAWIDeviceConfigurations)
                    {
                        var deviceAWIConfigurationToSend = deviceAWIConfiguration.ToServiceEntity();
                        itemsToSend.Add(deviceAWIConfigurationToSend);
                        current = this.Send(current, count, itemsToSend, correlationId);
                    }

                    // Uses the number actually fetched, which can differ from the count passed to
                    // Start.
                    String completedMessage = String.Format("{0} {1}(s) {2}", changedAWIDeviceConfigurations.Count, TranslationDictionary.GetText(SyncAWIDevice), TranslationDictionary.GetText("SYNC_UPLOADED"));
                    this.OnCompleted(completedMessage, false);
                    Logger.Value.Info(correlationId + ": " + completedMessage);
                }
                catch (Exception ex)
                {
                    String message = TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_UPLOADING") + " " + TranslationDictionary.GetText(SyncAWIDevice) + "s";
                    Logger.Value.Error(correlationId + ": " + message, ex);
                    this.OnError(message, ex, true);
                    // After logging and raising OnError, the exception is rethrown so the caller
                    // also sees the failure.
                    throw;
                }
            }
        }

        private int Send(int current, int totalCount, List<AutomaticWeighingConfiguration> itemsToSend, string correlationId)
        {
            var request = new SendAWIDeviceConfigurationsSendRequest()
            {
                TechnicianId = ConfigurationData.UserName
            };
            request.AutomaticWeighingConfigurations.AddRange(itemsToSend);
            // Blocking on the task means each upload finishes, or throws its original exception
            // rather than an AggregateException, before the next item is converted.
            this.DeviceSyncService.Value.UploadAWIDeviceConfigurationAsync(request, correlationId).GetAwaiter().GetResult();
            current += itemsToSend.Count;
            var message = String.Format("{0} {1}/{2} {3}(s)", TranslationDictionary.GetText("SYNC_UPLOADED"), current, totalCount, TranslationDictionary.GetText(SyncAWIDevice));
            OnProgress(current, totalCount, message);
            Logger.Value.Info(correlationId + ": " + message);

            // Clearing the caller's list here keeps the next call from sending these items again.
            itemsToSend.Clear();

            // The caller stores this total and passes it back as current on the next call.
            return current;
        }
    }
}
