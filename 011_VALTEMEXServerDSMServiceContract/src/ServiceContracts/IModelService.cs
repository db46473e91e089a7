using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    /// <summary>
    /// Provides model data
    /// </summary>
    [ServiceContract]
    [PreserveObjectReferenceBehavior]
    public interface IModelService : IServiceContractBase
    {
        /// <summary>
        /// Gets model data
        /// </summary>
        /// <param name="sequenceNumber">minimum sequence being requested</param>
        /// <param name="batchSize">maximum number of records to return in the batch</param>
        /// <returns>List of model data</returns>
        [OperationContract]
        IList<Model> GetBatchModelData(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets model bulk data
        /// </summary>
        /// <returns>Location of a bulk file with data</returns>
        [OperationContract]
        BulkLoadData GetBulkModels();

        /// <summary>
        /// Gets model type localizations
        /// </summary>
        /// <param name="sequenceNumber">minimum sequence being requested</param>
        /// <param name="batchSize">maximum number of records to return in the batch</param>
        /// <returns>List of model type localization data</returns>
        [OperationContract]
        IList<ModelTypeLocalization> GetModelTypeLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Sends the models from mobile to DSM
        /// </summary>
        /// <param name="technicianId">location id</param>
        /// <param name="models">models collection</param>
        [OperationContract]
        void SendModels(string technicianId, IEnumerable<Model> models);
   }
}
