/*
 * Uploads locally changed specifications to the server in batches of BatchUploadSize. Start
 * collects the changed items, converts each to a service entity, and sends through Send whenever
 * the pending list fills; Send clears the list so it is reused. Leftovers go in a final send
 * unless the connection was lost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Logging;
using ClientUtilities;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data.Translations;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

namespace DSMSync.Processes.Data
{
    internal class SpecificationUploadProcess : DataProcessBase
    {
        private readonly ILogger _logger;

        public SpecificationUploadProcess(ILogger logger) : base(ServiceLifeStyle.NoCache)
        {
            _logger = logger;
        }

        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_SPECIFICATION") + " " + TranslationDictionary.GetText("SYNC_UPLOAD"); }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.SpecificationUpload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get { return new List<ProcessTypes> { ProcessTypes.DeviceDownload }; }
        }

        /// <summary>
        /// Entry point: reports start, uploads count changed specifications, and reports
        /// completion, connection loss or a rethrown error.
        /// </summary>
        public override void Start(int count)
        {
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_SPECIFICATION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORUPLOAD"), false);
                return;
            }

            OnStarted(TranslationDictionary.GetText("SYNC_UPLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_SPECIFICATION") + "(s)");

            var service = InitializeServiceClient<ISpecificationService>();

            try
            {
                // The list sent comes from the local changes, not from count; count is only the
                // progress total.
                var itemsToBeSent = Proxy.Current.Factory.CreateProxy<ISpecificationProcess>().Call(x => x.GetChangedSpecifications());

                var processedItems = 0;
                var specificationsToSend = new List<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Specification>();

                foreach (var item in itemsToBeSent)
                {
                    // Stops collecting on connection loss; batches already sent stay sent.
                    if (ServiceAccess.ConnectionLost)
                    {
                        break;
                    }
                    DeviceIdLogger.LogIfNull(item.Device?.ServerId, item, _logger);
                    DeviceIdLogger.LogIfNotExist(item.Device?.ServerId, item, _logger);
                    var specification = item.ToServiceEntity();
                    specificationsToSend.Add(specification);
                    
                    // With BatchUploadSize 50, items 1 to 50 go in one call and item 51 starts a
                    // new batch.
                    if (specificationsToSend.Count >= BatchUploadSize)
                    {
                        processedItems = Send(processedItems, count, specificationsToSend, service);
                    }
                }
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                }
                else
                {
                    // Sends the remainder, which may be an empty list when the total is an exact
                    // multiple of the batch size.
                    Send(processedItems, count, specificationsToSend, service);
                    OnCompleted(itemsToBeSent.Count + " " + TranslationDictionary.GetText("SYNC_SPECIFICATION") + "(s) " + TranslationDictionary.GetText("SYNC_UPLOADED"), false);
                }
            }
            catch (Exception ex)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_UPLOADING") + " " + TranslationDictionary.GetText("SYNC_SPECIFICATION") + "s", ex, true);
                throw;
            }
        }

        /// <summary>
        /// Sends the pending batch, adds its size to the running total for progress, and returns
        /// the new total.
        /// </summary>
        private int Send(int current, int totalCount, List<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Specification> itemsToSend, ISpecificationService service)
        {
            service.SendSpecifications(DSMUtilities.Utilities.ConfigurationData.UserName, itemsToSend.ToArray());
            current += itemsToSend.Count;
            OnProgress(current,
                       totalCount,
                       TranslationDictionary.GetText("SYNC_UPLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_SPECIFICATION") + "(s)");

            // Emptied after sending so the caller's list is not sent again.
            itemsToSend.Clear();
            return current;
        }
    }
}
