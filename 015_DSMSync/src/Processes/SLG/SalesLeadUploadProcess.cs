/*
 * Uploads locally stored sales leads whose synchronized flag is false to the sales lead service.
 * Start loads them, converts each one to the service entity and sends it through Send. It then
 * marks the lead synchronized and saves it locally, so a lead is flagged only after its send call
 * returns. An exception stops the run at the current lead and is reported and rethrown; a lost
 * connection stops it between leads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data;
using DSMSync.Processes.SLG.Translations;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using static DSMUtilities.Utilities;
using BELDAVIK.Core;
using DSMUtilities;

namespace DSMSync.Processes.SLG
{
    internal class SalesLeadUploadProcess : DataProcessBase
    {
        public override string MessageKey
            => TranslationDictionary.GetText("SYNC_SALESLEAD") + " " + TranslationDictionary.GetText("SYNC_UPLOAD");

        public override ProcessTypes ProcessType => ProcessTypes.SalesLeadUpload;

        /// <summary>
        /// No prerequisite processes.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>()
        {
        };

        public override void Start(int count)
        {
            // count is only used for messages and progress; the leads actually sent are read from
            // the local store.
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " +
                            TranslationDictionary.GetText("SYNC_SALESLEAD") + "s " +
                            TranslationDictionary.GetText("SYNC_AVAILABLEFORUPLOAD"));
                return;
            }

            OnStarted(TranslationDictionary.GetText("SYNC_UPLOADING") + " " + count + " " +
                      TranslationDictionary.GetText("SYNC_SALESLEAD") + "(s)");

            var service = InitializeServiceClient<ISalesLeadService>();

            try
            {
                // note - we only upload sales leads that are set to non-synced.
                var salesLeadsToBeUploaded = DSMUtilities.Proxy.Current.Factory.CreateProxy<ISalesLeadProcess>().Call(x => x.GetBySynchronized(false)).ToList();
                var totalCount = 0;
                // Send clears this list after each call, so it holds exactly one lead per send.
                var itemsToSend = new List<SalesLead>();
                foreach (var lead in salesLeadsToBeUploaded)
                {
                    // stop uploading if connection has been lost
                    if (ServiceAccess.ConnectionLost)
                    {
                        break;
                    }

                    var serviceLead = SalesLeadTranslations.ToServiceEntity(lead);
                    itemsToSend.Add(serviceLead);

                    totalCount = Send(totalCount, count, itemsToSend, service);

                    // If Send throws, this line is not reached, so the lead keeps its
                    // unsynchronized state and is sent again next time.
                    lead.IsSynchronized = true;
                    DSMUtilities.Proxy.Current.Factory.CreateProxy<ISalesLeadProcess>().Call(x => x.SaveWithAttachments(lead));
                }

                OnCompleted(salesLeadsToBeUploaded.Count + " " + TranslationDictionary.GetText("SYNC_SALESLEAD") + "(s) " +
                            TranslationDictionary.GetText("SYNC_UPLOADED"), false);
            }
            catch (Exception e)
            {
                OnError(
                    TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_UPLOADING") +
                    " " + TranslationDictionary.GetText("SYNC_SALESLEAD") + "s", e, true);
                throw;
            }
        }

        private int Send(int current, int totalCount, List<SalesLead> itemsToSend, ISalesLeadService service)
        {
            // Sends the items with the configured user name, then adds their count to the running
            // total passed in; for example, a total of 3 and one item yields 4, which is returned
            // as the new total.
            service.SendSalesLeads(itemsToSend.ToArray(), ConfigurationData.UserName);
            current += itemsToSend.Count;
            OnProgress(current, totalCount,
                TranslationDictionary.GetText("SYNC_UPLOADED") + " " + current + "/" + totalCount + " " +
                TranslationDictionary.GetText("SYNC_SALESLEAD") + "(s)");
            // Emptied so the caller can reuse the same list for the next lead.
            itemsToSend.Clear();

            return current;
        }
    }
}
