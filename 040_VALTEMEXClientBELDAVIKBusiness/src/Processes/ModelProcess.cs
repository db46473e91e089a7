using System.Collections.Generic;
using System.Data;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using DataEntities = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Core;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ModelProcess : IModelProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;
   
        public ModelProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IModel InitializeModel()
        {
            return new Model();
        }

        /// <summary>
        ///     Bulk loads list of models from a file on a remote server
        /// </summary>
        /// <param name="path">A path to a file that holds list of models </param>
        /// <param name="sequenceNumber">A sequence number passed to the service</param>
        public void BulkLoadModelsFromFile(string path, int sequenceNumber)
        {
            // This call runs without opening a session, unlike the lookups below; the path and
            // sequence number go to the service as given.
            _proxyFactory.CreateProxy<IModelService>()
                .Call(x => x.BulkLoadModelsFromFile(path, sequenceNumber));
        }

        /// <summary>
        /// Finds model by model id
        /// </summary>
        /// <param name="modelId">An identifier of the model that needs to be found</param>
        /// <returns>Model instance if found, null if not.</returns>
        public IModel GetModel(Identifier<IModel> modelId)
        {
            // The session is opened inside the try so CloseSession in finally runs even when the
            // call or translation throws; the same open/try/close pattern repeats in every read
            // below.
            try
            {
                _sessionProcess.OpenSession();

                var modelContract = _proxyFactory.CreateProxy<IModelService>()
                    .Call(x => x.GetModel(modelId.ToType<DataEntities.IModel>()));

                // Translation runs while the session is still open, before finally closes it; the
                // summary says a missing model comes back as null.
                return ModelTranslations.ToBusinessEntity(modelContract);
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Finds model by server id
        /// </summary>
        /// <param name="serverId">server id of the model that needs to be found</param>
        /// <returns>Model instance if found, null if not.</returns>
        public IModel GetModelByServerId(long serverId)
        {
            try
            {
                _sessionProcess.OpenSession();

                var modelContract = _proxyFactory.CreateProxy<IModelService>()
                    .Call(x => x.GetModelByServerId(serverId));

                return ModelTranslations.ToBusinessEntity(modelContract);
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets models by manufacturer
        /// </summary>
        /// <param name="manufacturerName">Manufacturer name</param>
        /// <returns>List of models</returns>
        public IList<IModel> GetModelsByManufacturer(string manufacturerName)
        {
            try
            {
                _sessionProcess.OpenSession();

                // ToList forces every contract to be translated before finally closes the session;
                // returning the lazy Select instead would translate after CloseSession.
                return _proxyFactory.CreateProxy<IModelService>()
                    .Call(x => x.GetModelsByManufacturer(manufacturerName))
                    .Select(x => ModelTranslations.ToBusinessEntity(x))
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets models by model type and manufacturer
        /// </summary>
        /// <param name="modelTypeName">Model type name</param>
        /// <param name="manufacturerName">Manufacturer name</param>
        /// <returns>List of models</returns>
        public IList<IModel> GetModelsByModelTypeAndManufacturer(string modelTypeName, string manufacturerName)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IModelService>()
                    .Call(x => x.GetModelsByModelTypeAndManufacturer(modelTypeName, manufacturerName))
                    .Select(x => ModelTranslations.ToBusinessEntity(x))
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets models by model type
        /// </summary>
        /// <param name="modelTypeName">Model type name</param>
        /// <returns>List of models</returns>
        public IList<IModel> GetModelsByModelType(string modelTypeName)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IModelService>()
                    .Call(x => x.GetModelsByModelType(modelTypeName))
                    .Select(x => ModelTranslations.ToBusinessEntity(x))
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets generic model by model type and manufacturer
        /// </summary>
        /// <param name="modelTypeName">Model type name</param>
        /// <param name="manufacturerName">Manufacturer name</param>
        /// <returns>Model</returns>
        public IModel GetGenericModelByModelTypeAndManufacturer(string modelTypeName, string manufacturerName)
        {
            try
            {
                _sessionProcess.OpenSession();
                // A single generic model is returned, translated through the same full
                // ToBusinessEntity as the other single lookups.
                return
                    ModelTranslations.ToBusinessEntity(
                        _proxyFactory.CreateProxy<IModelService>().Call(
                            x => x.GetGenericModelByModelTypeAndManufacturer(modelTypeName, manufacturerName)));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets models by godot
        /// </summary>
        /// <returns>List of models</returns>
        public IList<IModel> GetModelsByGodot()
        {
            try
            {
                _sessionProcess.OpenSession();

                // Parameterless overload; the two-argument overload below narrows the same godot
                // query by model type and manufacturer.
                return _proxyFactory.CreateProxy<IModelService>()
                    .Call(x => x.GetModelsByGodot())
                    .Select(x => ModelTranslations.ToBusinessEntity(x))
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets models by model type, manufacturer and godot flag
        /// </summary>
        /// <param name="modelTypeName">Model type name</param>
        /// <param name="manufacturerName">Manufacturer name</param>
        /// <returns>List of models</returns>
        public IList<IModel> GetModelsByGodot(string modelTypeName, string manufacturerName)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IModelService>()
                    .Call(x => x.GetModelsByGodot(modelTypeName, manufacturerName))
                    .Select(x => ModelTranslations.ToBusinessEntity(x))
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Looks up one model by the pair of model name and manufacturer name, translated like the
        /// other single lookups.
        /// </summary>
        public IModel GetModelByNameAndManufacturer(string modelName, string manufacturerName)
        {
            try
            {
                _sessionProcess.OpenSession();
                var modelContract = _proxyFactory.CreateProxy<IModelService>().Call(x =>x.GetModelByNameAndManufacturer(modelName, manufacturerName));
                return ModelTranslations.ToBusinessEntity(modelContract);
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Adds or update model to a remote dsm server
        /// </summary>
        /// <param name="model">instance of a model to be added or updated</param>
        /// <param name="loadAll">load all related properties</param>
        /// <returns>Added or updated model</returns>
        public IModel AddUpdateModel(IModel model, bool loadAll)
        {
            try
            {
                _sessionProcess.OpenSession();

                var validationResult = model.Validate();

                // Invalid models never reach the service; the ValidationException carries the full
                // result so callers can show each failure.
                if (!validationResult.IsValid)
                    throw new ValidationException(validationResult);
                // loadAll decides how much of the model's related data the translation copies into
                // the data entity sent to the server.
                var modelContract = _proxyFactory.CreateProxy<IModelService>().Call(x => x.AddUpdateModel(ModelTranslations.ToDataEntity(model, loadAll)));
                // The server's returned copy is translated and returned, so callers should use it
                // rather than the instance they passed in.
                return ModelTranslations.ToBusinessEntity(modelContract);
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Deletes model from a remote dsm server
        /// </summary>
        /// <param name="model">instance of a model to be deleted </param>
        public void DeleteModel(IModel model)
        {
            // Deletes run without opening a session; loadAll is false because only the model's
            // identity needs to go to the server.
            _proxyFactory.CreateProxy<IModelService>().Call(x =>x.DeleteModel(ModelTranslations.ToDataEntity(model, false)));
        }

        /// <summary>
        /// Deletes by the server-side id directly, with no translation and no session.
        /// </summary>
        public void DeleteModelByServerId(long serverId)
        {
            _proxyFactory.CreateProxy<IModelService>().Call(x => x.DeleteModelByServerId(serverId));
        }

        /// <summary>
        /// Gets a list of models that have sequence number  greater than client id maintenance sequence number
        /// </summary>
        /// <returns>List of models</returns>
        public IList<IModel> GetChangedModels()
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IModelService>()
                    .Call(x => x.GetChangedModels())
                    .Select(x => ModelTranslations.ToBusinessEntity(x))
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Indicates whether there exists a model that have sequence number  greater than client id maintenance sequence number
        /// </summary>
        /// <returns>True if changed models exist</returns>
        public bool ChangedModelsExist()
        {
            // Only a boolean comes back, so this check skips the session and translation work of
            // GetChangedModels.
            return _proxyFactory.CreateProxy<IModelService>().Call(x => x.ChangedModelsExist());
        }

        /// <summary>
        /// Adds or update model download to a remote dsm server
        /// </summary>
        /// <param name="contract">instance of a model download to be added or updated</param>
        public long AddUpdateModelDownload(ModelDownloadContract contract)
        {
            // Returns the long produced by the service for the saved download; the contract is
            // passed through untranslated.
            return _proxyFactory.CreateProxy<IModelService>().Call(x => x.AddUpdateModelDownload(contract));
        }

        /// <summary>
        /// Returns list of models by modelTypeId, manufacturerId and model search query 
        /// capped at the given count
        /// </summary>
        public DataTable GetFastModelListByModelTypeAndManufacturerAndSearchQuery(Identifier<IModelType> modelTypeId, 
            Identifier<IManufacturer> manufacturerId, string modelQuery, int count)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The DataTable is returned as the service produced it, with no translation into
                // business entities; count caps the number of rows.
                return
                    _proxyFactory.CreateProxy<IModelService>()
                        .Call(
                            x =>
                                x.GetFastModelListByModelTypeAndManufacturerAndSearchQuery(
                                    modelTypeId.ToType<DataEntities.IModelType>(), manufacturerId.ToType<DataEntities.IManufacturer>(), modelQuery, count));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets a list of models by filter  based on modelTypeId, manufacturerName and model name
        /// </summary>
        /// <returns>List of models</returns>
        public IList<IModel> GetModelsByFilter(long modelTypeId, string manufacturerName, string modelName)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The light translation is used here, so the returned models may carry less than
                // those from the full lookups.
                return _proxyFactory.CreateProxy<IModelService>()
                    .Call(x => x.GetModelsByFilter(modelTypeId, manufacturerName, modelName))
                    .Select(x => ModelTranslations.ToBusinessEntityLight(x))
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Returns approved models through the light translation, like GetModelsByFilter.
        /// </summary>
        public IList<IModel> GetApprovedModels()
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IModelService>()
                    .Call(x => x.GetApprovedModels())
                    .Select(x => ModelTranslations.ToBusinessEntityLight(x))
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }

        }
    }
}
