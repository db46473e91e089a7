using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    /// <summary>
    /// Provides model barcode configuration data, fetched in batches by sequence number and
    /// filtered by model id. As a WCF contract with object references preserved, renaming or
    /// reordering operations changes what existing clients call.
    /// </summary>
    [ServiceContract]
    [PreserveObjectReferenceBehavior]
    public interface IModelBarcodeConfigurationService : IServiceContractBase
    {
        /// <summary>
        /// Gets batch model barcode configuration data
        /// </summary>
        /// <param name="sequenceNumber">minimum sequence being requested</param>
        /// <param name="batchSize">maximum number of records to return in the batch</param>
        /// <param name="modelIdList">Model id filter parameter</param>
        /// <returns>List of model barcode configurations</returns>
        [OperationContract]
        IList<ModelBarcodeConfiguration> GetBatchModelBarcodeConfigurationData(int sequenceNumber, int batchSize, IEnumerable<long> modelIdList);
    }
}
