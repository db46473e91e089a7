/*
 * Uploads locally changed customers to the server in batches. Start reads the changed customers
 * and converts each with CustomerTranslations.ToServiceEntity into one shared list. Send passes
 * that list to the service whenever it reaches BatchUploadSize, then clears it so the next batch
 * starts empty. Leftover items are sent after the loop.
 */
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using DSMSync.Processes.Data.Translations;
using DSMUtilities;
using System;
using System.Collections.Generic;

namespace DSMSync.Processes.Data
{
	public class CustomerUploadProcess : DataProcessBase
	{
		public override string MessageKey { get { return TranslationDictionary.GetText("SYNC_CUSTOMER") + " " + TranslationDictionary.GetText("SYNC_UPLOAD"); } }
		public override ProcessTypes ProcessType { get { return ProcessTypes.CustomerUpload; } }

		/// <summary>
		/// Declares only the assignment download as a dependency.
		/// </summary>
		protected override IList<ProcessTypes> ProcessDependencies { get { return new List<ProcessTypes>() { ProcessTypes.AssignmentDownload }; } }

        public override void Start(int count)
        {
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_CUSTOMER") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORUPLOAD"), false);
                return;
            }

            OnStarted(TranslationDictionary.GetText("SYNC_UPLOADING") + " " + count.ToString() + " " + TranslationDictionary.GetText("SYNC_CUSTOMER") + "(s)");

            ICustomerService service = this.InitializeServiceClient<ICustomerService>();

            try
            {
				var changedCustomers = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ICustomerProcess>().Call(proc => proc.GetChangedCustomers());

                int current = 0;

                List<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Customer> itemsToSend = new List<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Customer>();

                foreach (VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ICustomer customer in
                    changedCustomers)
                {
                    // Connection loss stops collecting; batches already sent stay sent, and the
                    // check after the loop reports the error.
                    if (ServiceAccess.ConnectionLost)
                    {
                        break;
                    }

                    VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Customer entity = CustomerTranslations.ToServiceEntity(customer);
                    itemsToSend.Add(entity);

                    // Example: with 250 changed customers and batch size 100, sends happen at 100
                    // and 200, and the last 50 go out after the loop.
                    if (itemsToSend.Count >= BatchUploadSize)
                    {
                        current = Send(current, count, itemsToSend, service);
                    }
                }

                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                    return;
                }

                //Send any remaining entities
                Send(current, count, itemsToSend, service);

                // Completion reports how many changed customers were read, not the count argument.
                OnCompleted(changedCustomers.Count.ToString() + " " + TranslationDictionary.GetText("SYNC_CUSTOMER") +
                            "(s) " + TranslationDictionary.GetText("SYNC_UPLOADED"), false);
            }
            catch (Exception ex)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_UPLOADING") + " " + TranslationDictionary.GetText("SYNC_CUSTOMER") + "s", ex, true);
                throw;
            }
        }

        /// <summary>
        /// Sends the whole list, adds its size to current and returns the new total. Clearing the
        /// list afterwards keeps these items out of the next batch.
        /// </summary>
        private int Send(int current, int totalCount, List<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Customer> itemsToSend, ICustomerService service)
        {
            service.SendCustomers(DSMUtilities.Utilities.ConfigurationData.UserName,itemsToSend.ToArray());
            current += itemsToSend.Count;
            OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_UPLOADED") + " " +
                                            current.ToString() + "/" + totalCount.ToString() + " " +
                                            TranslationDictionary.GetText("SYNC_CUSTOMER") + "(s)");

            itemsToSend.Clear();

            return current;
        }
	}
}
