/*
 * Uploads devices that changed locally to the server in batches. Start gets the changed devices
 * through a process proxy and translates each one into a service entity. Whenever the shared
 * pending list reaches BatchUploadSize, Send posts it through the device service, reports progress
 * and empties the list. A lost connection stops the upload and reports an error instead of
 * completion. Any exception is reported and then rethrown. Customer, model and service-hierarchy
 * downloads are listed as dependencies.
 */
using Castle.Core.Logging;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data.Translations;
using DSMUtilities;
using static DSMUtilities.Utilities;
using BELDAVIK.WPF.Core.Common;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using System;
using System.Collections.Generic;

namespace DSMSync.Processes.Data
{
    internal class DeviceUploadProcess : DataProcessBase
    {
        private readonly ILogger _logger;

        public DeviceUploadProcess(ILogger logger) : base(ServiceLifeStyle.Reuse) {
            _logger = logger;
        }

        public override string MessageKey {
            get { return TranslationDictionary.GetText("SYNC_DEVICE") + " " + TranslationDictionary.GetText("SYNC_UPLOAD"); }
        }

        public override ProcessTypes ProcessType {
            get { return ProcessTypes.DeviceUpload; }
        }

        protected override System.Collections.Generic.IList<ProcessTypes> ProcessDependencies {
            get {
                return new List<ProcessTypes> {
                    ProcessTypes.CustomerDownload,
                    ProcessTypes.ModelDownload,
                    ProcessTypes.ServiceHierarchyDownload
                };
            }
        }

        /// <summary>
        /// A count of zero completes at once without contacting the service. Otherwise count only
        /// feeds the start message, and the progress totals use the fetched devices.Count.
        /// </summary>
        public override void Start(int count) {
            if (count == 0) {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_DEVICE") + "s " +
                            TranslationDictionary.GetText("SYNC_AVAILABLEFORUPLOAD"), false);
                return;
            }

            OnStarted(TranslationDictionary.GetText("SYNC_UPLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_DEVICE") + "(s)");

            var service = InitializeServiceClient<IDeviceService>();

            try {
                IList<IDevice> devices = Proxy.Current.Factory.CreateProxy<IDeviceProcess>().Call(x => x.GetChangedDevices());
                // Carries the running number of devices sent across batches. Send returns the
                // updated value.
                var current = 0;
                var devicesToSend = new List<Device>();

                foreach (var device in devices) {
                    // Breaking here leaves unsent devices in devicesToSend, and the check after
                    // the loop returns before they can be sent.
                    if (ServiceAccess.ConnectionLost) {
                        break;
                    }

                    DeviceIdLogger.LogIfNull(device.ServerId, device, _logger);
                    DeviceIdLogger.LogIfNotExist(device.ServerId, device, _logger);

                    var entity = DeviceTranslations.ToServiceEntity(device);

                    devicesToSend.Add(entity);

                    // With a batch size of 50 and 120 devices, Send runs at 50 and at 100, and the
                    // Send after the loop sends the last 20.
                    if (devicesToSend.Count >= BatchUploadSize) {
                        current = Send(current, devices.Count, devicesToSend, service);
                    }
                }

                if (ServiceAccess.ConnectionLost) {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                    return;
                }

                // Runs even when the list is empty, for example when the device count is an exact
                // multiple of the batch size.
                Send(current, devices.Count, devicesToSend, service);

                OnCompleted(devices.Count + " " + TranslationDictionary.GetText("SYNC_DEVICE") + "(s) " + TranslationDictionary.GetText("SYNC_UPLOADED"), false);
            }
            catch (Exception ex) {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_UPLOADING") + " " + TranslationDictionary.GetText("SYNC_DEVICE") + "s", ex, true);
                // Rethrows after OnError, so the caller also sees the failure.
                throw;
            }
        }

        private int Send(int current, int totalCount, List<Device> devicesToSend, IDeviceService service) {
            service.SendDevices(ConfigurationData.UserName, devicesToSend);

            current += devicesToSend.Count;
            OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_UPLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_DEVICE") + "(s)");
            // The caller reuses this same list for the next batch, so without Clear the devices
            // already sent would be sent again.
            devicesToSend.Clear();

            return current;
        }
    }
}
