/*
 * Downloads proposed customer changes from the server in batches and stores them locally, tracking
 * progress with one sequence-number marker per service provider and territory. Start builds the
 * markers with GetSequenceNumberData, then calls Get repeatedly. Get sends the markers with each
 * request and hands the batch to SaveCustomers. SaveCustomers saves the changes, advances the
 * markers in place and writes them back to data update tracking, all in one transaction. The
 * territory cache is shared by these methods and is rebuilt on every Start.
 */
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data;
using DSMUtilities;
using VALTEMEX.Service.Proxy;
using BELDAVIK.WPF.Core.Common;
using DSMServiceDocuments;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DSMSync.Processes.Data
{
    class ProposedCustomerChangeDownloadProcess : DataProcessBase
    {
        #region Properties

        public override string MessageKey => TranslationDictionary.GetText("SYNC_CUSTOMERCHANGEPROPOSAL") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");
        public override ProcessTypes ProcessType => ProcessTypes.ProposedCustomerChangeDownload;
        /// <summary>
        /// The customer download must run first because SaveCustomers resolves each change's
        /// customer by server id, and changes whose customer is not found locally are dropped.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes> { ProcessTypes.CustomerDownload };

        /// <summary>
        /// Cache of territory lookups keyed by territory number followed by provider number;
        /// replaced with an empty dictionary at the start of each download and filled by
        /// GetTerritory.
        /// </summary>
        Dictionary<string, ITerritory> _territories;
        #endregion

        public ProposedCustomerChangeDownloadProcess() : base(ServiceLifeStyle.NoCache)
        {
        }

        #region Methods
        /// <summary>
        /// Builds the starting markers from stored tracking records, then adds a zero marker for
        /// each of the user's providers that has none, so the server sends those providers their
        /// data from the beginning.
        /// </summary>
        internal static SequenceNumberData[] GetSequenceNumberData()
        {
            List<DSMUtilities.Utilities.ServiceProvider> userProviders = DSMUtilities.Utilities.GetServiceProvidersForUser(DSMUtilities.Utilities.ConfigurationData.UserName);
            List<SequenceNumberData> sequenceNumberData = new List<SequenceNumberData>();
            foreach (var dataUpdateTracking in DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByType("ProposedCustomerChange")))
            {
                // A stored record is kept if it has no territory, or if its territory matches the
                // territory of any of the user's providers; the provider id is not compared here.
                var hasTerritory = false;
                if (dataUpdateTracking.Territory != null)
                {
                    foreach (var serviceProvider in userProviders)
                    {
                        if (serviceProvider.ServiceTerritory == dataUpdateTracking.Territory.ServiceTerritory)
                        {
                            hasTerritory = true;
                        }
                    }
                }
                if (dataUpdateTracking.Territory == null || hasTerritory)
                {
                    SequenceNumberData data = new SequenceNumberData() {
                        SequenceNumber = dataUpdateTracking.SequenceNumber,
                        ServiceProviderId = dataUpdateTracking.ServiceProviderId,
                        ServiceTerritory = dataUpdateTracking.Territory?.ServiceTerritory,
                    };
                    sequenceNumberData.Add(data);
                }
            }
            foreach (var provider in userProviders)
            {
                // Matching is case-insensitive on both provider id and territory. A kept record
                // with a null territory never matches, so its provider also gets a zero marker.
                // Example: user providers (P1,T1) and (P2,T2) with only (P1,T1) stored at 57 give
                // markers 57 for (P1,T1) and 0 for (P2,T2).
                if (!sequenceNumberData.Any(seqData => 
                    provider.ServiceProviderId.Equals(seqData.ServiceProviderId, StringComparison.InvariantCultureIgnoreCase) &&
                    provider.ServiceTerritory.Equals(seqData.ServiceTerritory, StringComparison.InvariantCultureIgnoreCase)))
                {
                    SequenceNumberData defaultEntry = new SequenceNumberData
                    {
                        SequenceNumber = 0,
                        ServiceProviderId = provider.ServiceProviderId,
                        ServiceTerritory = provider.ServiceTerritory
                    };
                    sequenceNumberData.Add(defaultEntry);
                }
            }
            return sequenceNumberData.ToArray();
        }

        public override void Start(Int32 count)
        {
            // A zero count finishes at once with a "none available" message and no service calls.
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_CUSTOMERCHANGEPROPOSAL") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }
            else
            {
                OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count.ToString() + " " + TranslationDictionary.GetText("SYNC_CUSTOMERCHANGEPROPOSAL") + "(s)");

                ICustomerService service = InitializeServiceClient<ICustomerService>();

                int currentTotal = 0;
                // Starts at 1 only so the loop body runs once; afterwards it holds the size of the
                // last batch.
                int currentBatchSize = 1;

                try
                {
                    _territories = new Dictionary<string, ITerritory>();
                    var sequenceNumbers = GetSequenceNumberData();

                    // A negative count skips the loop, and the process then reports zero
                    // downloaded.
                    while (currentBatchSize > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                    {
                        // The same array is sent with every batch, and SaveCustomers advances its
                        // entries in place. Each request therefore starts after the previous
                        // batch. If no marker moves, the loop stops, since the server would
                        // return the same batch again.
                        var previousNumbers = sequenceNumbers.Select(x => x.SequenceNumber).ToArray();
                        currentBatchSize = Get(currentTotal, count, ref sequenceNumbers, service);
                        currentTotal += currentBatchSize;
                        if (sequenceNumbers.Select(x => x.SequenceNumber).SequenceEqual(previousNumbers))
                        {
                            break;
                        }

                        // A batch smaller than the requested size is taken as the last one.
                        // Example: with a batch size of 100, batches of 100, 100 and 37 give a
                        // total of 237 after three requests.
                        if (currentBatchSize < this.BatchDownloadSize)
                        {
                            break;
                        }
                    }
                    // Connection loss is only checked between batches, so it is reported as an
                    // error even when some batches were already saved.
                    if (ServiceAccess.ConnectionLost)
                    {
                        OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                    }
                    else
                    {
                        OnCompleted(currentTotal.ToString() + " " + TranslationDictionary.GetText("SYNC_CUSTOMERCHANGEPROPOSAL") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                    }
                }
                catch (Exception ex)
                {
                    OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_CUSTOMERCHANGEPROPOSAL") + "s", ex, true);
                    // The error is reported first and then rethrown, so the caller also sees the
                    // failure.
                    throw;
                }
            }
        }

        /// <summary>
        /// Asks the server for up to BatchDownloadSize changes after the given markers, saves them,
        /// and returns how many came back, which is 0 when the server has nothing more.
        /// </summary>
        private Int32 Get(int current, Int32 totalCount, ref SequenceNumberData[] sequenceNumbers, ICustomerService service)
        {
            var data = service.GetBatchProposedCustomerChangeData(sequenceNumbers, BatchDownloadSize, DSMUtilities.Utilities.ConfigurationData.UserName);
            if (data.Any())
            {
                SaveCustomers(data, ref sequenceNumbers);
                // current is a copy of the caller's running total, so this sum only feeds the
                // progress message; Start adds the returned count itself. Example: 200 already
                // downloaded plus a batch of 50 reports 250 of the total.
                current += data.Count;
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current.ToString() + "/" + totalCount.ToString() +" " + TranslationDictionary.GetText("SYNC_CUSTOMERCHANGEPROPOSAL") + "(s)");
            }
            return data.Count;
        }

        /// <summary>
        /// Returns the local territory for a territory and provider pair, asking the territory
        /// process only on the first request for that pair.
        /// </summary>
        private ITerritory GetTerritory(string territoryNumber, string providerNumber)
        {
            string key = territoryNumber + providerNumber;
            if (!_territories.ContainsKey(key))
            {
                IProxy<ITerritoryProcess> territoryProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITerritoryProcess>();
                // The lookup result is cached even when it is null, so a missing territory is not
                // asked for again during the same download.
                _territories.Add(key, territoryProcess.Call(x => x.GetTerritoryByNameAndProviderId(territoryNumber, providerNumber)));
            }
            return _territories[key];
        }

        /// <summary>
        /// Saves one batch inside a single transaction and raises each marker to the highest
        /// sequence number among the changes saved for its provider and territory.
        /// </summary>
        private void SaveCustomers(IEnumerable<ProposedCustomerChange> proposedCustomerChanges, ref SequenceNumberData[] sequenceNumbers)
        {
            IProxy<ITransactionProcess> transactionProvider = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            IProxy<IProposedCustomerChangeProcess> proposedCustomerChangeProvider = DSMUtilities.Proxy.Current.Factory.CreateProxy<IProposedCustomerChangeProcess>();
            IProxy<IDataUpdateTrackingProcess> dataUpdateTrackingProvider = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            try
            {
                transactionProvider.Call(x => x.BeginTransaction());
                foreach (var change in proposedCustomerChanges)
                {
                    var proposedCustomerChange = change;
                    IProposedCustomerChange clientChange = proposedCustomerChangeProvider.Call(x => x.InitializeProposedCustomerChange());
                    ICustomer customer = DSMUtilities.Proxy.Current.Factory.CreateProxy<ICustomerProcess>().Call(x => x.GetCustomerByServerId(proposedCustomerChange.CustomerServerId));
                    // Changes whose customer is not known locally are skipped without moving any
                    // marker. If a whole batch is skipped, no marker moves and Start stops.
                    if (customer != null)
                    {
                        clientChange.CustomerId = customer.EntityId.Id;
                        clientChange.Name = proposedCustomerChange.Name;
                        clientChange.Name2 = proposedCustomerChange.Name2;
                        clientChange.Name3 = proposedCustomerChange.Name3;
                        clientChange.Address = proposedCustomerChange.Address1;
                        clientChange.Address2 = proposedCustomerChange.Address2;
                        clientChange.City = proposedCustomerChange.City;
                        clientChange.StateProvince = proposedCustomerChange.StateProvince;
                        clientChange.PostalCode = proposedCustomerChange.PostalCode;
                        clientChange.Country = proposedCustomerChange.Country;
                        clientChange.RequestPermanentChange = proposedCustomerChange.RequestPermanentChange;
                        clientChange.Contact = proposedCustomerChange.Contact;
                        clientChange.Phone = proposedCustomerChange.Phone;
                        clientChange.Email = proposedCustomerChange.Email;
                        clientChange.Address3 = proposedCustomerChange.Address3;
                        clientChange.Address4 = proposedCustomerChange.Address4;
                        clientChange.Address5 = proposedCustomerChange.Address5;
                        clientChange.Name4 = proposedCustomerChange.Name4;
                        clientChange.ServiceEmailAddress = proposedCustomerChange.ServiceEmailAddress;

                        clientChange = proposedCustomerChangeProvider.Call(x => x.AddUpdateProposedCustomerChange(clientChange));
                        // The changed flag is set through a separate call on the saved entity,
                        // using the id returned by the save.
                        proposedCustomerChangeProvider.Call(x => x.UpdateProposedCustomerChangeChangedFlag(clientChange.EntityId));

                        foreach (var sp in proposedCustomerChange.ServiceProviders)
                        {
                            // Unlike the case-insensitive match in GetSequenceNumberData, this
                            // match is exact. A change for a provider and territory that has no
                            // marker leaves every marker as it is.
                            var seq = sequenceNumbers.FirstOrDefault(x => x.ServiceProviderId == sp.ServiceProviderId && x.ServiceTerritory == sp.ServiceTerritory);
                            // Only raising a marker keeps the maximum whatever the order within
                            // the batch. Example: a marker at 40 with changes 45 then 42 ends at
                            // 45.
                            if (seq != null && seq.SequenceNumber < proposedCustomerChange.SequenceNumber)
                            {
                                seq.SequenceNumber = (int)proposedCustomerChange.SequenceNumber;
                            }
                        }
                    }
                }

                IList<IDataUpdateTracking> updates = dataUpdateTrackingProvider.Call(x => x.GetByType("ProposedCustomerChange"));
                // Every marker is written back, including ones this batch did not move. A tracking
                // record is created when none matches the provider and territory.
                foreach (var snd in sequenceNumbers)
                {
                    IDataUpdateTracking update = updates.FirstOrDefault(x => x.ServiceProviderId == snd.ServiceProviderId && x.Territory?.ServiceTerritory == snd.ServiceTerritory)
                        ?? dataUpdateTrackingProvider.Call(x => x.InitializeDataUpdateTracking());
                    update.DataType = "ProposedCustomerChange";
                    update.Territory = GetTerritory(snd.ServiceTerritory, snd.ServiceProviderId);
                    update.ServiceProviderId = snd.ServiceProviderId;
                    update.SequenceNumber = snd.SequenceNumber;
                    dataUpdateTrackingProvider.Call(x => x.SaveDataUpdateTracking(update, true));
                }
               
                transactionProvider.Call(x => x.Commit());
            }
            catch (Exception)
            {
                // Rolling back undoes both the saved changes and the marker updates. The in-memory
                // markers may already have advanced, but the rethrow ends the download in Start.
                transactionProvider.Call(x => x.Rollback());
                throw;
            }
        }
        #endregion
    }
}
