/*
 * Downloads customer records from the server into the local database, either as one bulk file or
 * in batches. Start picks the path: bulk is tried only when the server allows it and no locally
 * changed customers exist, and any bulk failure rolls back and falls back to batching. The batched
 * path builds per-territory sequence numbers with GetSequenceNumberData. Get and SaveCustomers
 * then repeatedly fetch and store customers and advance those numbers inside a transaction.
 * GetTerritory caches territory lookups in _territories, which Start creates fresh before either
 * path runs.
 */
using Castle.Core.Logging;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using DSMSync.Processes.Data.Translations;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Data;
using VALTEMEX.Service.Proxy;
using NHibernate.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace DSMSync.Processes.Data
{
	public class CustomerDownloadProcess : DataProcessBase
	{
		private readonly ILogger logger;

		/// <summary>
		/// Cache keyed by territory number followed by provider id, e.g. "T1" and "P1" give "T1P1".
		/// Null lookup results are cached as well, so a missing territory is queried only once per
		/// Start.
		/// </summary>
		private Dictionary<string, ITerritory> _territories;

		/// <summary>
		/// Builds the starting sequence numbers for batched download from the stored tracking rows,
		/// then adds a zero entry for each assigned provider/territory still missing. Example:
		/// assigned (P1,T1) and (P2,T2), with tracking rows (P1,T1,500) and (P9, no territory, 20),
		/// give (P1,T1,500), (P9,null,20) and (P2,T2,0).
		/// </summary>
		internal static List<SequenceNumberData> GetSequenceNumberData()
		{
            List<DSMUtilities.Utilities.ServiceProvider> assignedProviders = DSMUtilities.Utilities.GetServiceProvidersForUser(DSMUtilities.Utilities.ConfigurationData.UserName);

			List<SequenceNumberData> sequenceData = new List<SequenceNumberData>();

            var currentDataUpdates = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>()
                .Call(proc => proc.GetByType("Customer"));

			foreach (IDataUpdateTracking update in currentDataUpdates)
			{
                bool providerIdValid = false;
                if (update.Territory != null)
                {
                    foreach (var assignedServiceProvider in assignedProviders)
                    {
                        // Only the territory is compared, so a tracking row counts as assigned if
                        // any of the user's providers serves that territory, whatever its provider
                        // id.
                        if (assignedServiceProvider.ServiceTerritory == update.Territory.ServiceTerritory)
                        {
                            providerIdValid = true;
                        }
                    }
                }

                //If the update doesn't have a territory(OSP), or it is for an assigned territory, we want to get it from the service
                if ((update.Territory == null) || (providerIdValid))
                {
                    SequenceNumberData seqData = new SequenceNumberData()
                    {
                        SequenceNumber = update.SequenceNumber,
                        ServiceProviderId = update.ServiceProviderId,
                        ServiceTerritory = update.Territory != null ? update.Territory.ServiceTerritory : null
                    };

                    sequenceData.Add(seqData);
                }
            }

            //Ensure we have a sequence number data object for each assigned territory.  On a fresh install, 
            //	there won't be any data update tracking objects in the database, so we need to do this to get data.
            foreach (var provider in assignedProviders)
            {
                // Case-insensitive match on both provider id and territory. Entries with a null
                // territory never match here, because Equals with a null argument returns false.
                if (sequenceData.Any(seqData => provider.ServiceProviderId.Equals(seqData.ServiceProviderId, StringComparison.InvariantCultureIgnoreCase)
                                                    && provider.ServiceTerritory.Equals(seqData.ServiceTerritory, StringComparison.InvariantCultureIgnoreCase)) == false)
                {
                    SequenceNumberData seqData = new SequenceNumberData()
                    {
                        SequenceNumber = 0,
                        ServiceProviderId = provider.ServiceProviderId,
                        ServiceTerritory = provider.ServiceTerritory
                    };

                    sequenceData.Add(seqData);
                }
            }

			return sequenceData;
		}

        private static void AddToDeleteQueue(VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Customer customer)
        {	
			// ServerId must have a value, since .Value throws on null. The customer is only queued
			// on the shared static list here and is not removed from the local database.
			DeleteDataProcess.DataToBeDeleted.Add(new DeleteData()
			{
				EntityType = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.EntityType.Customer,
				ServerId = customer.ServerId.Value,
			});
        }

		public CustomerDownloadProcess(ILogger logger) : base (serviceLife: ServiceLifeStyle.Reuse)
		{
			this.logger = logger;
		}

		public override string MessageKey { get { return TranslationDictionary.GetText("SYNC_CUSTOMER") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); } }
		public override ProcessTypes ProcessType { get { return ProcessTypes.CustomerDownload; } }

		protected override IList<ProcessTypes> ProcessDependencies
		{
			get
			{
				// A new list is built on each read, holding the process types this download
				// declares as dependencies.
				return new List<ProcessTypes>()
				{
					ProcessTypes.AssignmentDownload,
					ProcessTypes.ProposedCustomerChangeUpload,
					ProcessTypes.CountryDownload,
					ProcessTypes.StateProvinceDownload
				};
			}
		}

		public override void Start(int count)
		{
			// With nothing to download it completes immediately, before _territories is created,
			// so GetTerritory is never reached on this path.
			if (count == 0)
			{
				OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_CUSTOMER") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
				return;
			}

			_territories = new Dictionary<string, ITerritory>();

			OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count.ToString() + " " + TranslationDictionary.GetText("SYNC_CUSTOMER") + "(s)");

			ICustomerService service = this.InitializeServiceClient<ICustomerService>();

			try
			{
				var bulkAvailable = Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDataUpdateTrackingProcess>().
					Call(proc => proc.GetCanBulkLoad("Customer", new List<string>()));

				// The && short-circuits, so the changed-customer check runs only when bulk load is
				// allowed. While any local customers are flagged as changed, the batched path is
				// taken instead.
				var changedCustomersExist = bulkAvailable && Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ICustomerProcess>().
					Call(proc=>proc.ChangedCustomersExist());
				if (bulkAvailable && !changedCustomersExist)
				{
					var transactionProcess = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
					try
					{
						transactionProcess.Call(proc => proc.BeginTransaction());

						// Everything GetBulkCustomers writes sits in this one transaction, so a
						// failure anywhere, including a server cancellation, is undone by the
						// rollback below.
						GetBulkCustomers(service);

						transactionProcess.Call(proc => proc.Commit());

						OnCompleted(count.ToString() + " " + TranslationDictionary.GetText("SYNC_CUSTOMER") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
					}
					catch (Exception ex)
					{
						logger.Error("Error bulk loading customers.  Now downloading in batch.", ex);
						// A rollback failure is only logged, so the fallback to batched download
						// still runs.
						try
						{
							transactionProcess.Call(proc => proc.Rollback());
						}
						catch (Exception eex)
						{
							logger.Error("Error rolling back transaction", eex);
						}

						GetBatchedCustomers(count, service);
					}
				}
				else
				{
					GetBatchedCustomers(count, service);
				}
			}
			catch (Exception ex)
			{
				// Errors from the batched path, including a failed fallback, are reported and then
				// rethrown to the caller.
				OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_CUSTOMER") + "s", ex, true);
				throw;
			}
		}

		/// <summary>
		/// Fetches one batch of customers after the given sequence numbers and saves it.
		/// SaveCustomers advances the list in place, so the next call continues from there. Returns
		/// the size of this batch, not the running total; the caller adds it to its own current.
		/// </summary>
		private int Get(int current, int totalCount, ref List<SequenceNumberData> sequenceNumbers, ICustomerService service)
		{
			IList<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Customer> customers = service.GetBatchCustomerData(sequenceNumbers, BatchDownloadSize, DSMUtilities.Utilities.ConfigurationData.UserName);

			if( customers.Any() )
			{
				SaveCustomers(customers, ref sequenceNumbers);

				current += customers.Count();

				OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current.ToString() + "/" + totalCount.ToString() + " " + TranslationDictionary.GetText("SYNC_CUSTOMER") + "(s)");
			}

			return customers.Count();
		}

		/// <summary>
		/// Downloads the customers in batches.
		/// </summary>
		private void GetBatchedCustomers(int count, ICustomerService service)
		{
			int current = 0;
			// Starting at 1 makes the loop run at least once.
			int previousCurrent = 1;

			var sequenceNumbers = GetSequenceNumberData();

			while (previousCurrent > 0 && count > 0 && !ServiceAccess.ConnectionLost)
			{
				previousCurrent = Get(current, count, ref sequenceNumbers, service);

				current += previousCurrent;

				// A short batch means the server has no more data. Example: count 250 and batch
				// size 100 give batches of 100, 100 and 50; the 50 ends the loop with current at
				// 250.
				if( previousCurrent < BatchDownloadSize )
				{
					break; 
				}
			}

			// Connection loss reports an error instead of completion, and batches already saved
			// stay committed.
			if (ServiceAccess.ConnectionLost)
			{
				OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
				return;
			}

			OnCompleted(current.ToString() + " " + TranslationDictionary.GetText("SYNC_CUSTOMER") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
		}

		/// <summary>
		/// Downloads all customers together as one file, which is bulk loaded into the database.
		/// </summary>
		private void GetBulkCustomers(ICustomerService service)
		{
			string territoryNumbers = string.Empty;
			string providerNumbers = string.Empty;
			List<ITerritory> territoryList = new List<ITerritory>();

			foreach (var provider in DSMUtilities.Utilities.GetServiceProvidersForUser(DSMUtilities.Utilities.ConfigurationData.UserName))
			{
				territoryNumbers += provider.ServiceTerritory + "|";
				providerNumbers += provider.ServiceProviderId + "|";

				territoryList.Add(GetTerritory(provider.ServiceTerritory, provider.ServiceProviderId));
			}

			// Drops the trailing separator, e.g. "T1|T2|" becomes "T1|T2". With no assigned
			// providers, LastIndexOf returns -1 and Substring throws, which sends Start to the
			// batched fallback.
			territoryNumbers = territoryNumbers.Substring(0, territoryNumbers.LastIndexOf("|"));
			providerNumbers = providerNumbers.Substring(0, providerNumbers.LastIndexOf("|"));

			var customerData = service.GetBulkCustomers(territoryNumbers,providerNumbers, DSMUtilities.Utilities.ConfigurationData.UserName);

			// A sequence number of -1 means the server cancelled the load. Throwing here triggers
			// the rollback and batched download in Start.
			if (customerData.SequenceNumber == -1)
			{
				throw new Exception("Bulk load cancelled by server");
			}

			// Because append is false, any earlier file at this path is overwritten. The data is
			// written as UTF-16.
			using (var outFile = new StreamWriter(@"C:\DSM\BulkLoadFiles\Customers.csv", false, Encoding.Unicode))
			{
				outFile.Write(customerData.Data);
				outFile.Flush();
			}

			var customerProcess = Proxy.Current.Factory.CreateProxy<ICustomerProcess>();
            // The loaded file is tagged with the server's sequence number and the territories
            // gathered above.
            customerProcess.Call(proc=>proc.BulkLoadCustomersFromFile(@"C:\DSM\BulkLoadFiles\Customers.csv",customerData.SequenceNumber,territoryList));

			OnProgress(1, 2, TranslationDictionary.GetText("SYNC_CUSTOMERDATAFILEDOWNLOADED"));

            //Territory data for each customer needs to be downloaded, not included in the same file that country data or other product data was included in.
            var territoryDatas = service.GetBulkCustomerTerritoryData(territoryNumbers, providerNumbers, DSMUtilities.Utilities.ConfigurationData.UserName);

            // Each territory row becomes a tuple of customer server id, territory and provider id.
            customerProcess.Call(proc => proc.AddTerritoryToCustomer(territoryDatas.Select(t => new Tuple<long, string, string>(t.CustomerServerId, t.ServiceTerritory, t.ServiceProviderId)).ToList()));

			// The file is removed only after both loads succeed. If an earlier step throws, the
			// file stays on disk until the next bulk load overwrites it.
			System.IO.File.Delete(@"C:\DSM\BulkLoadFiles\Customers.csv");

		}

		/// <summary>
		/// Returns the cached territory for this pair and queries the territory process only on
		/// first use. Requires _territories to have been created by Start.
		/// </summary>
		private ITerritory GetTerritory(string territoryNumber, string providerNumber)
		{
			string territoryKey = territoryNumber + providerNumber;

			if (!_territories.ContainsKey(territoryKey))
			{
				var terrProc = Proxy.Current.Factory.CreateProxy<ITerritoryProcess>();
				_territories.Add(territoryKey, terrProc.Call(proc => proc.GetTerritoryByNameAndProviderId(territoryNumber, providerNumber)));
			}

			return _territories[territoryKey];
		}

		private void SaveCustomers(IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Customer> customers, ref List<SequenceNumberData> sequenceNumbers)
		{
            var transactionProcess = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var dataUpdateTrackingProcess = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            var customerProcess = Proxy.Current.Factory.CreateProxy<ICustomerProcess>();

			// Customer writes and tracking updates commit together, so stored sequence numbers
			// advance only when the batch was saved. On failure everything rolls back and the
			// exception reaches Start.
			try
			{
				transactionProcess.Call(proc => proc.BeginTransaction());

                foreach (VALTEMEX.Server.DSM.Service.Contracts.DataContracts.Customer customer in customers)
                {
                    // Deleted customers are queued rather than saved. All others are copied field
                    // by field onto a freshly initialized local entity.
                    if (customer.Deleted == true)
                    {
                        AddToDeleteQueue(customer);
                    }
                    else
                    {
                        var clientCustomer = customerProcess.Call(proc => proc.InitializeCustomer());

                        clientCustomer.CustomerLocationNumber = customer.CustomerLocationNumber;
                        clientCustomer.ServerId = customer.ServerId;
                        clientCustomer.Name = customer.Name;
                        clientCustomer.Name2 = customer.Name2;
                        clientCustomer.Name3 = customer.Name3;
                        clientCustomer.Address1 = customer.Address1;
                        clientCustomer.Address2 = customer.Address2;
                        clientCustomer.City = customer.City;
                        clientCustomer.StateProvince = customer.StateProvince;
                        clientCustomer.PostalCode = customer.PostalCode;
                        clientCustomer.Country = customer.Country;
                        clientCustomer.Contact = customer.Contact;
                        clientCustomer.Phone = customer.Phone;
                        clientCustomer.Email = customer.Email;
                        clientCustomer.Address3 = customer.Address3;
                        clientCustomer.Address4 = customer.Address4;
                        clientCustomer.Address5 = customer.Address5;
                        clientCustomer.Name4 = customer.Name4;
                        clientCustomer.ServiceEmailAddress = customer.ServiceEmailAddress;
                        clientCustomer.AccountSiteId = customer.AccountSiteId;

                        clientCustomer = customerProcess.Call(proc => proc.AddUpdateCustomer(clientCustomer));

                        // The result of AddUpdateCustomer replaces the local copy, and its
                        // location number is used for the changed flag and the territory links.
                        customerProcess.Call(proc => proc.UpdateCustomerChangedFlag(clientCustomer.CustomerLocationNumber));

                        foreach( var sp in customer.ServiceProviders)
                        {
                            ITerritory terr = GetTerritory(sp.ServiceTerritory, sp.ServiceProviderId);

                            // Providers whose territory lookup returns null are skipped without
                            // linking.
                            if( terr != null)
                            {
                                customerProcess.Call(proc=>proc.AddTerritoryToCustomer(clientCustomer.CustomerLocationNumber, terr));
                            }
                        }
                    }

                    // This runs for deleted customers too. Each matching provider/territory entry
                    // rises to the highest customer sequence number seen, and providers with no
                    // entry in the list are ignored.
                    foreach (var sp in customer.ServiceProviders)
                    {
                        var data = sequenceNumbers.FirstOrDefault(x => x.ServiceProviderId == sp.ServiceProviderId && x.ServiceTerritory == sp.ServiceTerritory);

                        if (data != null)
                        {
                            if (data.SequenceNumber < customer.SequenceNumber)
                            {
                                data.SequenceNumber = (int)customer.SequenceNumber;
                            }
                        }
                    }
                }

                var dataUpdates = dataUpdateTrackingProcess.Call(proc => proc.GetByType("Customer"));

                foreach (var snd in sequenceNumbers)
				{
					// The ?. lets tracking rows without a territory match entries whose territory
					// is null. When no row matches, a new one is initialized and saved.
					var update = dataUpdates.FirstOrDefault(x => x.ServiceProviderId == snd.ServiceProviderId && x.Territory?.ServiceTerritory == snd.ServiceTerritory) ?? dataUpdateTrackingProcess.Call(proc => proc.InitializeDataUpdateTracking());

					update.DataType = "Customer";
					update.Territory = GetTerritory(snd.ServiceTerritory,snd.ServiceProviderId);
					update.ServiceProviderId = snd.ServiceProviderId;
					update.SequenceNumber = snd.SequenceNumber;

                    dataUpdateTrackingProcess.Call(proc => proc.SaveDataUpdateTracking(update, true));
				}

                transactionProcess.Call(proc => proc.Commit());
			}
			catch
			{
                transactionProcess.Call(proc => proc.Rollback());
				throw;
			}
		}
	}
}
