using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;
using System.Collections.Generic;
using System.Data;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   /// <summary>
   /// Business contract for models, bulk loaded from HQ files, editable locally, synced back, and
   /// queried by type, manufacturer and the Godot filter.
   /// </summary>
   public interface IModelProcess
   {
      /// <summary>
      /// Bulks the loading of Models from file.
      /// </summary>
      /// <param name="path">The path.</param>
      /// <param name="sequenceNumber">The sequence number.</param>
      void BulkLoadModelsFromFile(string path, int sequenceNumber);

      /// <summary>
      /// Retrieves a new Model instance from repository.
      /// </summary>
      IModel InitializeModel();

      #region GET methods

      IModel GetModel(Identifier<IModel> modelId);

      /// <summary>
      /// Looks up by the HQ server id instead of the local identifier.
      /// </summary>
      IModel GetModelByServerId(long serverId);

      /// <summary>
      /// The manufacturer is matched by name.
      /// </summary>
      IList<IModel> GetModelsByManufacturer(string manufacturerName);

      /// <summary>
      /// Gets the models by model type and manufacturer.
      /// </summary>
      /// <param name="modelTypeName">Name of the model type.</param>
      /// <param name="manufacturerName">The manufacturer name.</param>
      IList<IModel> GetModelsByModelTypeAndManufacturer(string modelTypeName, string manufacturerName);

      /// <summary>
      /// Gets the models by model type.
      /// </summary>
      /// <param name="modelTypeName">Name of the model type.</param>
      IList<IModel> GetModelsByModelType(string modelTypeName);

      /// <summary>
      /// Gets the Generic model by model type.
      /// </summary>
      /// <param name="modelTypeName">Name of the model type.</param>
      /// <param name="manufacturerName">The manufacturer name.</param>
      /// <returns>A generic IModel</returns>
      IModel GetGenericModelByModelTypeAndManufacturer(string modelTypeName, string manufacturerName);

      /// <summary>
      /// Gets the godsdot models.
      /// </summary>
      IList<IModel> GetModelsByGodot();

      /// <summary>
      /// Gets the godsdot models.
      /// </summary>
      /// <param name="modelTypeName">Name of the model type.</param>
      /// <param name="manufacturerName">The manufacturer name.</param>
      /// <returns>IList<IModel></returns>
      IList<IModel> GetModelsByGodot(string modelTypeName, string manufacturerName);

      /// <summary>
      /// Gets the model by name and manufacturer.
      /// </summary>
      /// <param name="modelName">Name of the model.</param>
      /// <param name="manufacturerName">The manufacturer name.</param>
      IModel GetModelByNameAndManufacturer(string modelName, string manufacturerName);

      #endregion

      #region AddUpdate local

      /// <summary>
      /// Adds or updates an Model to/in the repository only if user added it.
      /// </summary>
      /// <param name="model">The model to add or update.</param>
      /// <param name="loadAll">if set to <c>true</c> [load all].</param>
      /// <returns>
      /// Model added.
      /// </returns>
      IModel AddUpdateModel(IModel model, bool loadAll = true);

      #endregion

      #region Delete

      /// <summary>
      /// Deletes the specified model.
      /// </summary>
      /// <param name="model">The model.</param>
      void DeleteModel(IModel model);

      /// <summary>
      /// Deletes the model by server id.
      /// </summary>
      /// <param name="serverId">The server id.</param>
      void DeleteModelByServerId(long serverId);

      #endregion

      #region Sync Methods

      /// <summary>
      /// Gets the Models changed for DSM sync.
      /// </summary>
      IList<IModel> GetChangedModels();

      /// <summary>
      /// Any changed models exist.
      /// </summary>
      bool ChangedModelsExist();

      #endregion Sync Methods

      #region Download

      /// <summary>
      /// Adds or updates an Model downloaded from HQ.
      /// </summary>
      /// <param name="contract">Model to download.</param>
      /// <returns>
      /// Model downloaded.
      /// </returns>
      long AddUpdateModelDownload(ModelDownloadContract contract);

      #endregion Download

      /// <summary>
      /// Gets the fast Model list by model type, search query and manufacturer.
      /// </summary>
      /// <param name="modelQuery">The model search query. If empty - then get's X last local objects.</param>
      /// <param name="count">Count of objects to return. Default is 100. If less than 0, then no models are returned.</param>
      /// <returns>List of Model as data table.</returns>
      DataTable GetFastModelListByModelTypeAndManufacturerAndSearchQuery(Identifier<IModelType> modelTypeId, Identifier<IManufacturer> manufacturerId, string modelQuery = null, int count = 100);

      /// <summary>
      /// Gets the models by filter.
      /// </summary>
      /// <param name="modelTypeId">Id of the model type.</param>
      /// <param name="manufacturerName">Name of the manufacturer.</param>
      /// <param name="modelName">Name of the model.</param>
      IList<IModel> GetModelsByFilter(long modelTypeId, string manufacturerName, string modelName = null);
      /// <summary>
      /// Gets the approved models.
      /// </summary>
      IList<IModel> GetApprovedModels();
   }
}
