namespace DSMSync.Processes.Data
{
    using Castle.Core.Logging;
    using BELDAVIK.WPF.Core.Common;
    using DSMApplication.Service.Utilities;
    using DSMUtilities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
    using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
    using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
    using System;
    using System.Collections.Generic;
    using SyncTranslations = DSMSync.Processes.Data.Translations.DeviceBarcodeConfigurationTranslations;

    /// <summary>
    /// The device barcode configuration upload process
    /// </summary>
    internal class DeviceBarcodeConfigurationUploadProcess : DataProcessBase
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceBarcodeConfigurationUploadProcess"/> class
        /// </summary>
        public DeviceBarcodeConfigurationUploadProcess(ILogger logger)
            : base(ServiceLifeStyle.Reuse)
        {
            this._logger = logger;
        }

        #endregion

        #region Event Handling Methods        

        private readonly ILogger _logger;
        private const string SYNC_MESSAGE_TEXT = "SYNC_DEVICEBARCODECONFIGURATION";
        /// <summary>
        /// Process start event
        /// </summary>
        /// <param name="count">The count of items being uploaded</param>
        public override void Start(int count)
        {
            // With nothing to upload the process completes straight away, without creating a
            // service client or querying for changes.
            if (count == 0)
            {
                this.OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText(SYNC_MESSAGE_TEXT) + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORUPLOAD"), false);
                return;
            }

            this.OnStarted(TranslationDictionary.GetText("SYNC_UPLOADING") + " " + count + " " + TranslationDictionary.GetText(SYNC_MESSAGE_TEXT) + "(s)");
            var service = this.InitializeServiceClient<IDeviceBarcodeConfigurationService>();
            try
            {
                // Get the information to be uploaded
                var results = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceBarcodeConfigurationProcess>().Call(x => x.GetChangedDeviceBarcodeConfigurations());

                int total = 0;
                var itemsToSend = new List<DeviceBarcodeConfiguration>();

                foreach (IDeviceBarcodeConfiguration result in results)
                {
                    // A dropped connection ends the loop early. Any items already gathered but not
                    // sent are left unsent, and the check after the loop reports the error.
                    if (ServiceAccess.ConnectionLost)
                    {
                        break;
                    }
                    // Missing or unknown device server IDs are only logged. The item is still
                    // translated and uploaded.
                    DeviceIdLogger.LogIfNull(result.Device?.ServerId, result, _logger);
                    DeviceIdLogger.LogIfNotExist(result.Device?.ServerId, result, _logger);

                    var translatedItem = SyncTranslations.ToServiceEntity(result);
                    itemsToSend.Add(translatedItem);

                    // Flushes a full batch mid-loop. Send clears itemsToSend, so the list never
                    // grows past BatchUploadSize and each item is sent once.
                    if (itemsToSend.Count >= BatchUploadSize)
                    {
                        total = this.Send(total, count, itemsToSend, service);
                    }
                }

                // Checked again because the loop can end either by being broken off or by
                // finishing. When the connection is lost, the remaining batch is not sent and
                // OnCompleted is not raised.
                if (ServiceAccess.ConnectionLost)
                {
                    this.OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                }
                else
                {
                    // Sends whatever is left after the loop, the final partial batch. If the count
                    // was an exact multiple of BatchUploadSize the list is empty here, so the
                    // service still gets called with an empty list.
                    this.Send(total, count, itemsToSend, service);

                    // Reports results.Count, the number of changed items fetched, not the running
                    // total returned by Send.
                    this.OnCompleted(results.Count + " " + TranslationDictionary.GetText(SYNC_MESSAGE_TEXT) + "(s) " + TranslationDictionary.GetText("SYNC_UPLOADED"), false);
                }
            }
            catch (Exception ex)
            {
                // Reports the failure and then rethrows, so the caller still sees the exception.
                this.OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_UPLOADING") + " " + TranslationDictionary.GetText(SYNC_MESSAGE_TEXT) + "s", ex, true);
                throw;
            }
        }

        #endregion

        #region Private Methods        
        /// <summary>
        /// Sends the device barcode configurations to the server
        /// </summary>
        /// <param name="current">The running total of items sent</param>
        /// <param name="totalCount">The total count of items being sent</param>
        /// <param name="itemsToSend">The collection of items to send</param>
        /// <param name="service">The service client</param>
        /// <returns>The running total</returns>
        /// <remarks>This has been put into a method due to the number of times it needs to be ran</remarks>
        private int Send(int current, int totalCount, List<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.DeviceBarcodeConfiguration> itemsToSend, VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts.IDeviceBarcodeConfigurationService service)
        {
            service.SendDeviceBarcodeConfigurations(itemsToSend);
            // The running total only grows after the service call returns. If the call throws,
            // items in the failed batch are not counted.
            current += itemsToSend.Count;

            this.OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_UPLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText(SYNC_MESSAGE_TEXT) + "(s)");

            // The list is cleared in place because the caller reuses the same instance for the
            // next batch.
            itemsToSend.Clear();

            return current;
        }

        #endregion
        #region Properties
        /// <summary>
        /// Gets the description for the process
        /// </summary>
        public override string MessageKey => TranslationDictionary.GetText(SYNC_MESSAGE_TEXT) + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");

        /// <summary>
        /// Gets the process type
        /// </summary>
        public override ProcessTypes ProcessType => ProcessTypes.DeviceBarcodeConfigurationUpload;

        /// <summary>
        /// Gets the process dependencies
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                // The upload runs only after devices have been downloaded, since each
                // configuration refers to a device's ServerId.
                return new List<ProcessTypes>()
                {
                    ProcessTypes.DeviceDownload
                };
            }
        }

        #endregion
    }
}
