using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    /// <summary>
    /// Provides access to service hierarchy data like division, service bu, service provider etc.
    /// </summary>
    [ServiceContract]
    [PreserveObjectReferenceBehavior]
    public interface IServiceHierarchyService : IServiceContractBase
    {
        /// <summary>
        /// Gets service hierarchy data
        /// </summary>
        /// <param name="sequenceNumber">minimum sequence being requested</param>
        /// <param name="maxCount">maximum number of records to return in the batch</param>
        /// <returns>List of service hierarchy data</returns>
        [OperationContract]
        IList<ServiceHierarchy> GetBatchServiceHierarchyData(int sequenceNumber, int maxCount);

        /// <summary>
        /// Gets service hierarchy data
        /// </summary>
        /// <param name="sequenceNumber">minimum sequence being requested</param>
        /// <param name="maxCount">maximum number of records to return in the batch</param>
        /// <returns>List of service hierarchy data in a compressed message</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<ServiceHierarchy>> GetCompressedServiceHierarchyData(int sequenceNumber, int maxCount);

        /// <summary>
        /// Gets service hierarchy localization data for localization codes
        /// </summary>
        /// <param name="sequenceNumber">minimum sequence being requested</param>
        /// <param name="maxCount">maximum number of records to return in the batch</param>
        /// <returns>List of service hierarchy localization data</returns>
        [OperationContract]
        IList<ServiceHierarchyLocalization> GetBatchServiceHierarchyLocalizationData(int sequenceNumber, int maxCount);

        /// <summary>
        /// Gets service hierarchy localization data for localization codes
        /// </summary>
        /// <param name="sequenceNumber">minimum sequence being requested</param>
        /// <param name="maxCount">maximum number of records to return in the batch</param>
        /// <returns>List of service hierarchy localization data in a compressed message</returns>
        [OperationContract]
        CompressedMessage<IEnumerable<ServiceHierarchyLocalization>> GetCompressedServiceHierarchyLocalizationData(int sequenceNumber, int maxCount);
    }
}
