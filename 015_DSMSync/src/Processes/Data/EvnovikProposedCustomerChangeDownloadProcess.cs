/*
 * Downloads proposed customer changes in negotiated batches and records them against customers
 * that already exist locally. CallWebService asks the customer service for a batch keyed by the
 * current sequence numbers. ProcessReceivedData decompresses the batch, saves each change in
 * sequence-number order, and then reloads the sequence numbers for type "ProposedCustomerChange"
 * from the tracking store for the next call. A change is stored only when its customer server id
 * matches a local customer, and the customer download is the only declared prerequisite. An empty
 * batch returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using EntityType = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.EntityType;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using Microsoft.Practices.ServiceLocation;

namespace DSMSync.Processes.Data
{
    public class EvnovikProposedCustomerChangeDownloadProcess : NegotiableEvnovikDataDownloadProcess<
        ICustomerService, CompressedMessage<IEnumerable<ProposedCustomerChange>>>
    {
        public override ProcessTypes ProcessType =>
            ProcessTypes.ProposedCustomerChangeDownload;

        protected override SyncProcess SyncProcessType
            => SyncProcess.ProposedCustomerChange;

        protected override EntityType EntityType
            => EntityType.ProposedCustomerChange;

        protected override bool VerifyCountOnStart
            => false;

        protected override bool ManageUpdatedDatabaseFlag
            => false;

        public EvnovikProposedCustomerChangeDownloadProcess(int startBatchSize,
            int maxNegotiationAttempts,
            int saveItemInLocalDbTransactionSize, string technicianNumber, bool shouldFilterDivisions, bool addMissingEntities)
            : base(startBatchSize, maxNegotiationAttempts,
                saveItemInLocalDbTransactionSize, technicianNumber, shouldFilterDivisions,
                addMissingEntities, ServiceLifeStyle.Reuse)
        {
        }

        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>()
        {
            ProcessTypes.CustomerDownload
        };

        protected override CompressedMessage<IEnumerable<ProposedCustomerChange>> CallWebService(
            ICustomerService service, IList<EvnovikSequenceNumberData> sequenceNumbers, int batchSizeToDownload)
        {
            // Without AddMissingEntities, a null or empty sequence-number list returns an empty
            // message and the service is skipped; with AddMissingEntities the service is always
            // called.
            if (!AddMissingEntities)
            {
                if (sequenceNumbers == null || !sequenceNumbers.Any())
                {
                    return new CompressedMessage<IEnumerable<ProposedCustomerChange>>(
                        new List<ProposedCustomerChange>());
                }
            }

            return
                service.GetBatchEvnovikProposedCustomerChangeData(sequenceNumbers,
                    batchSizeToDownload,
                    TechnicianNumber,
                    ShouldFilterDivisions,
                    AddMissingEntities);
        }

        protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<ProposedCustomerChange>> serviceResponse,
            ref IList<EvnovikSequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
        {
            // The batch is decompressed once into a list; if it is empty, progress is logged and
            // false ends the download loop.
            var customers = serviceResponse.DecompressData().ToList();

            if (!customers.Any())
            {
                LogEmptyResult(sequenceNumbers, progress, totalNumberOfItemsToDownload);
                return false;
            }

            // Save fills this list through ref with the customer server id and location number of
            // each change it stores.
            var locationNumbers = new List<Tuple<long, string>>();

            Save(customers, ref progress, ref locationNumbers, totalNumberOfItemsToDownload);

            var proxy = Proxy.Current.Factory.CreateProxy<IEvnovikDataUpdateTrackingProcess>();

            // The ref list is replaced with the tracking store's current entries for this type, so
            // the next CallWebService sees the sequence numbers just recorded.
            sequenceNumbers = proxy.Call((x) => x.GetByType("ProposedCustomerChange")
                       .Select(y => new EvnovikSequenceNumberData
                       {
                           CustomerLocationNumber = y.CustomerLocationNumber,
                           SequenceNumber = y.SequenceNumber
                       })).ToList();

            return true;
        }

        private void Save(IList<ProposedCustomerChange> customers, ref int progress,
            ref List<Tuple<long, string>> locationNumbers, int totalNumberOfItemsToDownload)
        {
            var process = Proxy.Current.Factory.CreateProxy<IProposedCustomerChangeProcess>();
            var totalItems = customers.Count;
            var totalSaved = 0;

            try
            {
                var dataTrackingData = new List<IEvnovikDataUpdateTracking>();

                // Changes are handled in ascending sequence-number order, whatever order the
                // service returned them in.
                foreach (var proposedCustomerChange in customers.OrderBy(x => x.SequenceNumber).ToList())
                {
                    // totalSaved counts every change, including ones skipped below, so the number
                    // passed to CommitTransaction is the position in the batch and not the number
                    // of rows stored.
                    totalSaved++;

                    // A fresh client entity is initialized for every change, before it is known
                    // whether the customer exists locally.
                    var clientChange = process.Call((x) => x.InitializeProposedCustomerChange());
                    var customerProxy = Proxy.Current.Factory.CreateProxy<ICustomerProcess>();

                    var client = customerProxy.Call((x) => x.GetCustomerByServerId(proposedCustomerChange.CustomerServerId));

                    // When no local customer matches the server id, the change gets no
                    // transaction, no tracking entry and no location pair, but progress below
                    // still advances.
                    if (client != null)
                    {
                        BeginTransaction(totalItems);

                        clientChange.CustomerId = client.EntityId.Id;
                        clientChange.Name = proposedCustomerChange.Name;
                        clientChange.Name2 = proposedCustomerChange.Name2;
                        clientChange.Name3 = proposedCustomerChange.Name3;
                        // The server's Address1 goes into the client's Address; every other field
                        // is copied to the property of the same name.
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

                        // The returned entity replaces clientChange, so the changed-flag update
                        // uses the EntityId that the save returned.
                        clientChange = process.Call((x) => x.AddUpdateProposedCustomerChange(clientChange));
                        process.Call((x) => x.UpdateProposedCustomerChangeChangedFlag(clientChange.EntityId));

                        // The tracking entry takes its location number from the local customer
                        // record, not from the downloaded change.
                        AddEvnovikDataUpdateTrackingDataToList(dataTrackingData,
                            (int) proposedCustomerChange.SequenceNumber, client.CustomerLocationNumber, null);

                        locationNumbers.Add(
                            new Tuple<long, string>(proposedCustomerChange.CustomerServerId,
                                client.CustomerLocationNumber));

                        this.CommitTransaction(totalSaved);
                    }



                    // progress is a ref counter shared with the caller across batches and is
                    // reported once for each change, whether it was stored or skipped.
                    progress++;
                    RaiseOnProgress(progress, totalNumberOfItemsToDownload);
                }

                // All queued tracking entries are written in one call after the loop, so a failure
                // on any change leaves this batch's entries unwritten.
                this.UpdateDataTrackingData(dataTrackingData);
            }
            catch (Exception e)
            {
                // The failure is logged, RollbackTransaction is called for the open transaction,
                // and the exception is rethrown unchanged.
                ServiceLocator.Current.GetInstance<Castle.Core.Logging.ILogger>()
                    .Error("Error while saving proposed customer changes", e);

                this.RollbackTransaction();
                throw;
            }
        }
    }
}
