/*
 * Declares the WCF operations through which specification data moves between service and client.
 * Clients read specifications in batches keyed by sequence data or in bulk pages by territory and
 * provider, and upload a technician's specifications. Only the Evnovik batch read wraps its result
 * in a CompressedMessage.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    using System.Collections.Generic;
    using System.ServiceModel;
    using Castle.Facilities.WcfIntegration;
    using DataContracts;

    [ServiceContract]
    [PreserveObjectReferenceBehavior(int.MaxValue, false)]
    public interface ISpecificationService : IServiceContractBase
    {
        [OperationContract]
        IList<Specification> GetBatchSpecificationData(IList<SequenceNumberData> sequenceData, int batchSize);

        [OperationContract]
        BulkLoadData GetBulkSpecifications(string territoryName, string serviceProviderNumber, int startIndex, int count, string techNumber);

        [OperationContract]
        int GetBulkSpecificationSequenceNumber(string territoryNames, string serviceProviderNumbers);

        /// <summary>
        /// Returns void but is not marked one-way, so the caller still waits for the reply and
        /// receives any fault.
        /// </summary>
        [OperationContract]
        void SendSpecifications(string technicianNumber, IEnumerable<Specification> specifications);

        [OperationContract]
        CompressedMessage<IEnumerable<Specification>> GetBatchEvnovikSpecificationData(IList<EvnovikSequenceNumberData> sequenceData, int batchSize, string technicianNumber, bool shouldFilterDivisions, bool addMissingEntities);
    }
}
