using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    /// <summary>
    /// Provides model automatic weighing configuration data, fetched in batches by sequence number
    /// and filtered by model id. As a WCF contract with object references preserved, renaming or
    /// reordering operations changes what existing clients call.
    /// </summary>
    [ServiceContract]
    [PreserveObjectReferenceBehavior]
    public interface IModelAutomaticWeighingConfigurationService : IServiceContractBase
    {
        /// <summary>
        /// Gets batch model automatic weighing configuration data
        /// </summary>
        /// <param name="sequenceNumber">minimum sequence being requested</param>
        /// <param name="batchSize">maximum number of records to return in the batch</param>
        /// <param name="modelIdList">Model id filter parameter</param>
        /// <returns>List of model automatic weighing configurations</returns>
      [OperationContract]
      IList<ModelAutomaticWeighingConfiguration> GetBatchModelAutomaticWeighingConfigurationData(int sequenceNumber, int batchSize, IEnumerable<long> modelIdList);
     }
}
