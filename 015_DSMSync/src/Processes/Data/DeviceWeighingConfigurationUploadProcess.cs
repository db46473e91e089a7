/*
 * Uploads locally changed device weighing configurations to the server in batches. Start reads the
 * changed entities through the client process proxy and passes each entity's device server id to
 * the two logging helpers. It then translates the entity to a service entity and adds it to a
 * shared list. Whenever that list reaches BatchUploadSize, Send pushes it through the service
 * client, reports progress and clears the list so the loop can refill it. A lost connection ends
 * the loop with an error and no further sends; otherwise the last partial batch is sent and
 * completion is reported.
 */
namespace DSMSync.Processes.Data
{
    using BELDAVIK.Core;
    using BELDAVIK.WPF.Core.Common;
    using DSMApplication.Service.Utilities;
    using DSMUtilities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
    using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
    using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Castle.Core.Logging;

    /// <summary>
    /// Represents the Upload process for DeviceWeighingConfiguration entities.
    /// </summary>
    internal class DeviceWeighingConfigurationUploadProcess : DataProcessBase
    {
        /// <summary>
        /// Handed to the device id logging helpers for every entity read in Start.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceWeighingConfigurationUploadProcess"/> class.
        /// </summary>
        public DeviceWeighingConfigurationUploadProcess(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Gets a message for the current process.
        /// </summary>
        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_DEVICEWEIGHINGCONFIGURATION") + " " + TranslationDictionary.GetText("SYNC_UPLOAD"); }
        }

        /// <summary>
        /// Gets the process type.
        /// </summary>
        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.DeviceWeighingConfigurationUpload; }
        }

        /// <summary>
        /// Gets the process dependencies.
        /// <para>A process can only start when all its dependencies are finished.</para>
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get 
            {
                return new List<ProcessTypes>() 
                {
                    // Entities dependent on DeviceType must be processed first. DeviceType will be processed by DeviceDownload (processes device type names at its beginning).
                    ProcessTypes.DeviceDownload,
                };
            }
        }

        /// <summary>
        /// Starts the process.
        /// </summary>
        public override void Start(int count)
        {
            // A zero count reports "none available" and returns before any service client is
            // created or any entity is read.
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_DEVICEWEIGHINGCONFIGURATION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORUPLOAD"));
                return;
            }

            OnStarted(TranslationDictionary.GetText("SYNC_UPLOADING") + " " + count.ToString() + " " + TranslationDictionary.GetText("SYNC_DEVICEWEIGHINGCONFIGURATION") + "(s)");

            IDeviceWeighingConfigurationService service = InitializeServiceClient<IDeviceWeighingConfigurationService>();

            try
            {
                // The count shown in the completion message is taken from this sequence, not from
                // the count argument.
                var entities = Proxy.Current.Factory.CreateProxy<IDeviceWeighingConfigurationProcess>().Call(x => x.GetChangedDeviceWeighingConfigurations());

                int current = 0;
                List<DeviceWeighingConfiguration> itemsToSend = new List<DeviceWeighingConfiguration>();

                foreach (IDeviceWeighingConfiguration entity in entities)
                {
                    // Checked before each entity, so a lost connection stops the loop between
                    // entities and leaves the current partial batch unsent.
                    if (ServiceAccess.ConnectionLost) break;

                    (entity.Device?.ServerId).LogIfNull(entity, _logger);
                    // Logging does not stop the upload: an entity whose device has no server id is
                    // still translated and sent.
                    DeviceIdLogger.LogIfNotExist(entity.Device?.ServerId, entity, _logger);

                    DeviceWeighingConfiguration serviceEntity = Translations.DeviceWeighingConfigurationTranslations.ToServiceEntity(entity);

                    itemsToSend.Add(serviceEntity);

                    // With a batch size of 100 and 250 entities, sends happen at 100 and 200
                    // inside the loop, and the remaining 50 go in the final call below.
                    if (itemsToSend.Count >= BatchUploadSize)
                    {
                        // Send returns the new running total, and that total feeds the progress
                        // message of the next batch.
                        current = Send(current, count, itemsToSend, service);
                    }
                }

                if (ServiceAccess.ConnectionLost)
                {
                    // Returning here skips the final send, so entities still in itemsToSend are
                    // not uploaded in this run.
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"));
                    return;
                }

                // Runs even when itemsToSend is empty, for example when the entity count is an
                // exact multiple of the batch size.
                Send(current, count, itemsToSend, service);

                OnCompleted(entities.Count().ToString() + " " + TranslationDictionary.GetText("SYNC_DEVICEWEIGHINGCONFIGURATION") + "(s) " + TranslationDictionary.GetText("SYNC_UPLOADED"));
            }
            catch (Exception ex)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_UPLOADING") + " " + TranslationDictionary.GetText("SYNC_DEVICEWEIGHINGCONFIGURATION") + "s", ex);
                // The exception is rethrown after OnError, so the caller also sees the failure.
                throw;
            }
        }

        /// <summary>
        /// Sends the batch as an array, adds its size to current, and clears the caller's list in
        /// place so the same list can be reused.
        /// </summary>
        private int Send(int current, int totalCount, List<DeviceWeighingConfiguration> itemsToSend, IDeviceWeighingConfigurationService service)
        {
            service.SendDeviceWeighingConfigurations(itemsToSend.ToArray());

            current += itemsToSend.Count;
            OnProgress(current, totalCount,
                TranslationDictionary.GetText("SYNC_UPLOADED") + " " + current.ToString() + "/" + totalCount.ToString() + " " + TranslationDictionary.GetText("SYNC_DEVICEWEIGHINGCONFIGURATION") + "(s)");

            itemsToSend.Clear();
            return current;
        }
    }
}
