/*
 * Uploads locally changed manufacturers to the server in batches. Start reads the changed entities
 * through the client process proxy, translates each one and adds it to a shared list. Whenever
 * that list reaches BatchUploadSize, Send pushes it with the configured user name, reports
 * progress and clears it. A lost connection ends with an error and no further sends; otherwise the
 * remaining partial batch is sent and completion is reported. The process waits for
 * AssignmentDownload to finish first.
 */
namespace DSMSync.Processes.Data
{
    using BELDAVIK.WPF.Core.Common;
    using DSMApplication.Service.Utilities;
    using DSMUtilities;
    using static DSMUtilities.Utilities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
    using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
    using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Represents the Upload process for Manufacturer entities.
    /// </summary>
    internal class ManufacturerUploadProcess : DataProcessBase
    {
        /// <summary>
        /// Gets a message for the current process.
        /// </summary>
        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_MANUFACTURER") + " " + TranslationDictionary.GetText("SYNC_UPLOAD"); }
        }

        /// <summary>
        /// Gets the process type.
        /// </summary>
        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ManufacturerUpload; }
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
                    // Lock the assignments before uploading Manufacturers.
                    ProcessTypes.AssignmentDownload,
                };
            }
        }

        /// <summary>
        /// Starts the process.
        /// </summary>
        public override void Start(int count)
        {
            // A zero count reports "none available" and returns before the service client is
            // created.
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_MANUFACTURER") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORUPLOAD"));
                return;
            }

            OnStarted(TranslationDictionary.GetText("SYNC_UPLOADING") + " " + count.ToString() + " " + TranslationDictionary.GetText("SYNC_MANUFACTURER") + "(s)");

            IManufacturerService service = InitializeServiceClient<IManufacturerService>();

            try
            {
                // The completion message later counts this sequence rather than using the count
                // argument.
                var entities = Proxy.Current.Factory.CreateProxy<IManufacturerProcess>().Call(x => x.GetChangedManufacturers());

                int current = 0;
                List<Manufacturer> itemsToSend = new List<Manufacturer>();

                foreach (IManufacturer entity in entities)
                {
                    // Checked before each entity; breaking leaves the current partial batch
                    // unsent.
                    if (ServiceAccess.ConnectionLost) break;

                    Manufacturer serviceEntity = Translations.ManufacturerTranslations.ToServiceEntity(entity);

                    itemsToSend.Add(serviceEntity);

                    // With a batch size of 50 and 120 entities, batches of 50 and 50 are sent here
                    // and the last 20 go in the final call.
                    if (itemsToSend.Count >= BatchUploadSize)
                    {
                        current = Send(current, count, itemsToSend, service);
                    }
                }

                if (ServiceAccess.ConnectionLost)
                {
                    // Returning here skips the final send, so buffered manufacturers are not
                    // uploaded in this run.
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"));
                    return;
                }

                // Called even when the list is empty, such as when the entity count is an exact
                // multiple of the batch size.
                Send(current, count, itemsToSend, service);

                OnCompleted(entities.Count().ToString() + " " + TranslationDictionary.GetText("SYNC_MANUFACTURER") + "(s) " + TranslationDictionary.GetText("SYNC_UPLOADED"));
            }
            catch (Exception ex)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_UPLOADING") + " " + TranslationDictionary.GetText("SYNC_MANUFACTURER") + "s", ex);
                // Rethrown after OnError so the caller also sees the failure.
                throw;
            }
        }

        /// <summary>
        /// Sends the batch with ConfigurationData.UserName, adds its size to the running total, and
        /// clears the caller's list for reuse.
        /// </summary>
        private int Send(int current, int totalCount, List<Manufacturer> itemsToSend, IManufacturerService service)
        {
            service.SendManufacturers(ConfigurationData.UserName, itemsToSend);

            current += itemsToSend.Count;
            OnProgress(current, totalCount,
                TranslationDictionary.GetText("SYNC_UPLOADED") + " " + current.ToString() + "/" + totalCount.ToString() + " " + TranslationDictionary.GetText("SYNC_MANUFACTURER") + "(s)");

            itemsToSend.Clear();
            return current;
        }
    }
}
