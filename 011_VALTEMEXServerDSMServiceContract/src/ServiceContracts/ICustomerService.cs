/*
 * WCF contract for customer data and proposed customer changes: batch reads keyed by a list of
 * sequence number entries, bulk reads by territory name and service provider number, uploads of
 * both kinds, and IBase searches of customers and their devices. The batch and bulk reads, apart
 * from the Evnovik ones, take an optional technician number that is null when a caller compiled
 * against this interface leaves it out.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    [PreserveObjectReferenceBehavior(int.MaxValue, false)]
    [ServiceContract]
    public interface ICustomerService : IServiceContractBase
    {
        [OperationContract]
        IList<Customer> GetBatchCustomerData(IList<SequenceNumberData> sequenceData, int batchSize, string techNumber = null);
        
        [OperationContract]
        IList<ProposedCustomerChange> GetBatchProposedCustomerChangeData(IList<SequenceNumberData> sequenceData, int batchSize, string techNumber = null);
        
        /// <summary>
        /// Returns the whole set for a territory and provider at once as BulkLoadData, with no
        /// startIndex or count, unlike GetBulkDevices.
        /// </summary>
        [OperationContract]
        BulkLoadData GetBulkCustomers(string territoryName, string serviceProviderNumber, string techNumber = null);
        
        [OperationContract]
        IEnumerable<CustomerServiceTerritoryData> GetBulkCustomerTerritoryData(string territoryName, string serviceProviderNumber, string techNumber = null);
        
        /// <summary>
        /// Customer uploads take a technician ID, but the proposed changes below are sent without
        /// one.
        /// </summary>
        [OperationContract]
        void SendCustomers(string technicianId, IEnumerable<Customer> customers);
        
        [OperationContract]
        void SendProposedCustomerChanges(IEnumerable<ProposedCustomerChange> customers);

        /// <summary>
        /// Both IBase searches take the same request type but return separate response types for
        /// customers and for devices.
        /// </summary>
        [OperationContract]
        CustomerIBaseSearchResponse SearchIBaseCustomers(CustomerIBaseSearchRequest request);

        [OperationContract]
        DeviceIBaseSearchResponse SearchIBaseCustomerDevices(CustomerIBaseSearchRequest request);

        /// <summary>
        /// The Evnovik variants compress the result, and the two flags control division filtering and
        /// the adding of missing entities.
        /// </summary>
        [OperationContract]
        CompressedMessage<IEnumerable<Customer>> GetBatchEvnovikCustomerData(IList<EvnovikSequenceNumberData> sequenceData,
            int batchSize, string technicianNumber, bool shouldFilterDivisions, bool addMissingEntities);

        [OperationContract]
        CompressedMessage<IEnumerable<ProposedCustomerChange>> GetBatchEvnovikProposedCustomerChangeData(IList<EvnovikSequenceNumberData> sequenceData,
            int batchSize, string technicianNumber, bool shouldFilterDivisions, bool addMissingEntities);
    }
}
