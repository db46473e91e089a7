using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    /// <summary>
    /// Provides service event data, service events are assignments that a technician works in a segment
    /// </summary>
    [ServiceContract]
    [PreserveObjectReferenceBehavior]
    public interface IServiceEventService : IServiceContractBase
    {
        /// <summary>
        /// Gets event type data
        /// </summary>
        /// <param name="sequenceNumber">The sequence from which to get the data</param>
        /// <param name="batchSize">The number of records to return at a time</param>
        /// <returns>List of event type data</returns>
        [OperationContract]
        IList<EventType> GetBatchEventTypeData(long sequenceNumber, int batchSize);

        /// <summary>
        /// Gets service event data
        /// </summary>
        /// <param name="sequenceData">sequence data sets</param>
        /// <param name="batchSize">maximum number of records to return in the batch</param>
        /// <param name="techNumber">tech number</param>
        /// <returns>List of service event data</returns>
        [OperationContract]
        IList<ServiceEvent> GetBatchServiceEventData(IList<SequenceNumberData> sequenceData, int batchSize, string techNumber = null);

        /// <summary>
        /// Gets service event bulk data
        /// </summary>
        /// <param name="territoryName">territory name</param>
        /// <param name="serviceProviderNumber">service provider number</param>
        /// <param name="startIndex">start index</param>
        /// <param name="count">count</param>
        /// <param name="techNumber">technician number</param>
        /// <returns>Location of a bulk file with data</returns>
        [OperationContract]
        BulkLoadData GetBulkServiceEvents(string territoryName, string serviceProviderNumber, int startIndex, int count, string techNumber);

        /// <summary>
        /// Gets service event bulk data sequence numbers
        /// </summary>
        /// <param name="territoryNames">territory name</param>
        /// <param name="serviceProviderNumbers">service provider number</param>
        /// <returns>Sequence number of the bulk service event data</returns>
        [OperationContract]
        int GetBulkServiceEventSequenceNumber(string territoryNames, string serviceProviderNumbers);

        /// <summary>
        /// Send service events to DSM
        /// </summary>
        /// <param name="serviceEvents">Service event collection</param>
        [OperationContract]
        void SendServiceEvents(IEnumerable<ServiceEvent> serviceEvents);

        /// <summary>
        /// Send compressed service events to DSM that have been through cannonical transform
        /// </summary>
        /// <param name="serviceEvents">Service event collection</param>
        [OperationContract]
        void SendCompressedServiceEvents(CompressedMessage<IEnumerable<ServiceEvent>> serviceEvents);

        /// <summary>
        /// Gets service event data with the filtering specific to infield automation.
        /// </summary>
        /// <param name="sequenceData">sequence data sets</param>
        /// <param name="batchSize">maximum number of records to return in the batch</param>
        /// <param name="technicianNumber">tech number</param>
        /// <param name="shouldFilterDivisions">should the divisions be filtered or not.</param>
        /// <param name="addMissingEntities">Should missing entities be added</param>
        /// <returns>List of service event data</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<ServiceEvent>> GetBatchEvnovikServiceEventData(IList<EvnovikSequenceNumberData> sequenceData, int batchSize, string technicianNumber, bool shouldFilterDivisions, bool addMissingEntities);
   }
}
