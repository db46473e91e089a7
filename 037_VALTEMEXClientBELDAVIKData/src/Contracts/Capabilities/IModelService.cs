namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;
    using System.Data;

    /// <summary>
    /// Model service interface contract.
    /// </summary>
    public interface IModelService
    {
        /// <summary>
        /// Bulks the load models from file.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="sequenceNumber">The sequence number.</param>
        void BulkLoadModelsFromFile(string path, int sequenceNumber);

        /// <summary>
        /// Gets a model by its identifier.
        /// </summary>
        /// <param name="modelId">The model identifier.</param>
        /// <returns>Returns a model.</returns>
        IModel GetModel(Identifier<IModel> modelId);

        /// <summary>
        /// Gets a list of models by manufacturer name.
        /// </summary>
        /// <param name="manufacturerName">Name of the manufacturer.</param>
        /// <returns>Returns a list of models.</returns>
        IList<IModel> GetModelsByManufacturer(string manufacturerName);

        /// <summary>
        /// Gets a list of models by model type and manufacturer name.
        /// </summary>
        /// <param name="modelTypeName">Name of the model type.</param>
        /// <param name="manufacturerName">Name of the manufacturer.</param>
        /// <returns>Returns a list of models.</returns>
        IList<IModel> GetModelsByModelTypeAndManufacturer(string modelTypeName, string manufacturerName);

        /// <summary>
        /// Gets models by model type and model without GODOT.
        /// </summary>
        /// <param name="modelTypeName">The model type name.</param>
        /// <returns>▲ A list of models.</returns>
        IList<IModel> GetModelsByModelType(string modelTypeName);

        /// <summary>
        /// Gets generic model by model type and manufacturer.
        /// </summary>
        /// <param name="modelTypeName">The model type name.</param>
        /// <param name="manufacturerName">The manufacturer name.</param>
        /// <returns>Returns a model.</returns>
        IModel GetGenericModelByModelTypeAndManufacturer(string modelTypeName, string manufacturerName);

        /// <summary>
        /// Gets models by godot.
        /// </summary>
        /// <returns>Returns a model.</returns>
        IList<IModel> GetModelsByGodot();

        /// <summary>
        /// Gets models by godot filtered by model type and manufacturer.
        /// </summary>
        /// <param name="modelTypeName">Name of the model type.</param>
        /// <param name="manufacturerName">Name of the manufacturer.</param>
        /// <returns>Returns a model.</returns>
        IList<IModel> GetModelsByGodot(string modelTypeName, string manufacturerName);

        /// <summary>
        /// Gets the model by name and manufacturer.
        /// </summary>
        /// <param name="modelName">Model name.</param>
        /// <param name="manufacturerName">Name of the manufacturer.</param>
        /// <returns>Returns a model.</returns>
        IModel GetModelByNameAndManufacturer(string modelName, string manufacturerName);

        /// <summary>
        /// Gets the model by server id.
        /// </summary>
        /// <param name="serverId">The model server identifier.</param>
        /// <returns>The model for the given serverid.</returns>
        IModel GetModelByServerId(long serverId);

        /// <summary>
        /// Adds or updates a model.
        /// </summary>
        /// <param name="model">▶ The model to save.</param>
        /// <returns>▲ The saved model.</returns>
        IModel AddUpdateModel(IModel model);

        /// <summary>
        /// Deletes the model.
        /// </summary>
        /// <param name="model">▶ The model that will be deleted.</param>
        void DeleteModel(IModel model);

        /// <summary>
        /// Deletes model by server identifier.
        /// </summary>
        /// <param name="serverId">The server identifier.</param>
        void DeleteModelByServerId(long serverId);

        /// <summary>
        /// Loads a List of changed and ready to sync models
        /// </summary>
        /// <returns>▲ A list of models.</returns>
        IList<IModel> GetChangedModels();

        /// <summary>
        /// Returns true where there are changed models
        /// </summary>
        /// <returns>▲ A bool.</returns>
        bool ChangedModelsExist();

        /// <summary>
        /// Adds the updates a model from a model download.
        /// </summary>
        /// <param name="contract">▶ The model containing the downloaded model data.</param>
        /// <returns>▲ The identifier of the saved model.</returns>
        long AddUpdateModelDownload(ModelDownloadContract contract);

        /// <summary>
        /// Gets the models based on input parameters in a fast way.
        /// </summary>
        /// <param name="modelTypeId">▶ The model type id.</param>
        /// <param name="manufacturerId">▶ The manufacturer id.</param>
        /// <param name="modelQuery">▶ The search query.</param>
        /// <param name="count">▶ The maximum count of the results.</param>
        /// <returns>▲ A list of the models.</returns>
        /// <remarks>
        /// This method uses custom SQL to get the required data in a faster way.
        /// </remarks>
        DataTable GetFastModelListByModelTypeAndManufacturerAndSearchQuery(Identifier<IModelType> modelTypeId, Identifier<IManufacturer> manufacturerId, string modelQuery, int count);

        /// <summary>
        /// Gets the models by arguments
        /// <param name="modelTypeId">The model type id.</param>
        /// </summary>
        IEnumerable<IModel> GetModelsByFilter(long modelTypeId, string manufacturerName, string modelName = null);

        /// <summary>
        /// Gets Approved Models
        /// </summary>
        /// <returns>Returns an IList of Approved Models</returns>
        IList<IModel> GetApprovedModels();
    }
}
