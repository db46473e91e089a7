/*
 * Uploads locally changed proposed customer changes to the customer service in batches, and
 * reports start, progress, completion or error through the base process callbacks. Start fetches
 * the changed items through a process proxy, translates each one to a service entity and adds it
 * to one shared list. Send uploads and clears that list, then returns the running uploaded total,
 * which Start passes back into each later call. A lost connection stops the loop and reports an
 * error instead of sending the remainder.
 */
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data.Translations;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DSMSync.Processes.Data
{
    /// <summary>
    /// Uploads proposed customer changes.
    /// </summary>
    internal class ProposedCustomerChangeUploadProcess : DataProcessBase
    {

        public ProposedCustomerChangeUploadProcess() : base(ServiceLifeStyle.NoCache)
        {
        }

        public override string MessageKey
        {
            get
            {
                return $"{TranslationDictionary.GetText("SYNC_CUSTOMERCHANGEPROPOSAL")} {TranslationDictionary.GetText("SYNC_UPLOAD")}";
            }
        }

        public override ProcessTypes ProcessType
        {
            get
            {
                return ProcessTypes.ProposedCustomerChangeUpload;
            }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                // Declares CustomerUpload as the process this upload depends on.
                return new List<ProcessTypes>() { ProcessTypes.CustomerUpload };
            }
        }

        public override void Start(int count)
        {

            // A zero count finishes at once with a no-items message, without creating a service
            // client or fetching changes.
            if (count == 0)
            {
                OnCompleted($"{TranslationDictionary.GetText("SYNC_NO")} { TranslationDictionary.GetText("SYNC_CUSTOMERCHANGEPROPOSAL")}s {TranslationDictionary.GetText("SYNC_AVAILABLEFORUPLOAD")}", false);
                return;
            }

            OnStarted($"{TranslationDictionary.GetText("SYNC_UPLOADING")} {count.ToString()} {TranslationDictionary.GetText("SYNC_CUSTOMERCHANGEPROPOSAL")}(s)");
            ICustomerService service = InitializeServiceClient<ICustomerService>();

            IProxy<IProposedCustomerChangeProcess> proposedCustomerChangeProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IProposedCustomerChangeProcess>();


            try
            {

                IList<IProposedCustomerChange> changes = proposedCustomerChangeProcess.Call(x => x.GetChangedProposedCustomerChanges());
                // Running number of uploaded items, passed into each Send and replaced by its
                // return value.
                int current = 0;
                List<ProposedCustomerChange> itemsToSend = new List<ProposedCustomerChange>();

                foreach (var item in changes)
                {

                    // Checked before each item, so a lost connection stops translating and
                    // sending; the unsent partial batch is then dropped and an error is reported
                    // after the loop.
                    if (ServiceAccess.ConnectionLost)
                    {
                        break;
                    }

                    ProposedCustomerChange changeToSend = ProposedCustomerChangeTranslations.ToServiceEntity(item);

                    itemsToSend.Add(changeToSend);

                    // Full batches are sent inside the loop; with a batch size of 50 and 120
                    // changes, two sends of 50 happen here and 20 remain for the final send.
                    if (itemsToSend.Count >= base.BatchUploadSize)
                    {
                        current = Send(current, count, itemsToSend, service);
                    }

                }

                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                }
                else
                {
                    // Sends whatever is left after the loop; the completion message counts the
                    // fetched changes, not the count argument.
                    Send(current, count, itemsToSend, service);
                    OnCompleted($"{changes.Count.ToString()} {TranslationDictionary.GetText("SYNC_CUSTOMERCHANGEPROPOSAL")}(s) {TranslationDictionary.GetText("SYNC_UPLOADED")}", false);

                }


            }
            catch (Exception ex)
            {
                OnError($"{TranslationDictionary.GetText("SYNC_ERROR")} {TranslationDictionary.GetText("SYNC_UPLOADING")} {TranslationDictionary.GetText("SYNC_CUSTOMERCHANGEPROPOSAL")}s", ex, true);
            }


        }

        /// <summary>
        /// Progress is reported against totalCount, the count given to Start, so batches of 50 from
        /// 120 items read 50/120, 100/120, then 120/120.
        /// </summary>
        private int Send(int current, int totalCount, List<ProposedCustomerChange> itemsToSend, ICustomerService service)
        {
            service.SendProposedCustomerChanges(itemsToSend.ToArray());
            current += itemsToSend.Count;
            OnProgress(current, totalCount, $"{TranslationDictionary.GetText("SYNC_UPLOADED")} {current.ToString()}/{totalCount.ToString()} {TranslationDictionary.GetText("SYNC_CUSTOMERCHANGEPROPOSAL")}(s)");
            // Clearing lets Start keep filling the same list for the next batch.
            itemsToSend.Clear();
            return current;
        }

    }
}
