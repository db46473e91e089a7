using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    /// <summary>
    /// Provides model weighing configuration data, either in batches by sequence number or as one
    /// bulk load. Unlike the other model configuration contracts, the batch call takes no model id
    /// filter, and the bulk call returns its own bulk load type.
    /// </summary>
    [ServiceContract]
    [PreserveObjectReferenceBehavior]
    public interface IModelWeighingConfigurationService : IServiceContractBase
    {
        /// <summary>
        /// Gets batch model weighing configuration data
        /// </summary>
        /// <param name="sequenceNumber">minimum sequence being requested</param>
        /// <param name="batchSize">maximum number of records to return in the batch</param>
        /// <returns>List of model weighing configurations</returns>
        [OperationContract]
        IList<ModelWeighingConfiguration> GetBatchModelWeighingConfigurationData(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets model weighing configuration bulk data
        /// </summary>
        /// <returns>Location of a bulk file with data</returns>
        [OperationContract]
        ModelWeighingConfigurationBulkLoadData GetBulkModelWeighingConfigurations();
    }
}
