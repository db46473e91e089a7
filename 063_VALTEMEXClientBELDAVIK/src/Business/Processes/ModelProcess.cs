using System.Collections.Generic;
using System.Linq;
using System.Net.Configuration;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Service.Proxy;
using IModel = VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IModel;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// Represents a Model process.
    /// </summary>
    internal class ModelProcess : IModelProcess
    {
        #region Constructors ----------------------------------------------------------------------------------------

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelProcess"/> class.
        /// </summary>
        /// <param name="proxyFactory">The proxy factory.</param>
        /// <param name="sessionProcess">The session process.</param>
        public ModelProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        #endregion

        #region IModelProcess Members -------------------------------------------------------------------------------

        /// <summary>
        /// Initializes a model.
        /// </summary>
        /// <returns></returns>
        public IModel InitializeModel()
        {
            return new Entities.Model();
        }

        /// <summary>
        /// Bulk loads model XML from file.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="sequenceNumber">The sequence number.</param>
        public void BulkLoadModelsFromFile(string path, int sequenceNumber)
        {
            _proxyFactory.CreateProxy<IModelService>().Call(x => x.BulkLoadModelsFromFile(path, sequenceNumber));
        }

        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <param name="modelId">The model id.</param>
        /// <returns></returns>
        public IModel GetModel(Core.Identifier<IModel> modelId)
        {
            // The session is opened inside the try so the finally block always closes it, even
            // when the open call or the service call throws. Every read in this class follows this
            // open, call, close pattern.
            try
            {
                _sessionProcess.OpenSession();;

                // The business identifier is re-typed to the data contract identifier before it
                // crosses the service boundary. The returned data entity is mapped back so that
                // callers only ever see business entities.
                return _proxyFactory.CreateProxy<IModelService>().Call(x => x.GetModel(modelId.ToType<Data.Contracts.Entities.IModel>())).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Looks up a model by the identifier the server assigned to it, rather than by the
        /// client-side entity identifier used by GetModel.
        /// </summary>
        public IModel GetModelByServerId(long serverId)
        {
            try
            {
                _sessionProcess.OpenSession();;

                return _proxyFactory.CreateProxy<IModelService>().Call(x => x.GetModelByServerId(serverId)).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }


        /// <summary>
        /// Gets a list of models via by manufacturer.
        /// </summary>
        /// <param name="manufacturerName">Name of the manufacturer.</param>
        public IList<IModel> GetModelsByManufacturer(string manufacturerName)
        {
            try
            {
                _sessionProcess.OpenSession();;

                // ToList runs the mapping before the finally block closes the session. A deferred
                // Select would otherwise be enumerated by the caller after the session is already
                // closed.
                return _proxyFactory.CreateProxy<IModelService>().Call(x => x.GetModelsByManufacturer(manufacturerName)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets a list of models by model type and manufacturer.
        /// </summary>
        /// <param name="modelTypeName">Name of the model type.</param>
        /// <param name="manufacturerName">Name of the manufacturer.</param>
        public IList<IModel> GetModelsByModelTypeAndManufacturer(string modelTypeName, string manufacturerName)
        {
            try
            {
                _sessionProcess.OpenSession();;

                // Both filters are passed to the service unchanged. How a null or empty name is
                // matched is decided there, not here.
                return _proxyFactory.CreateProxy<IModelService>().Call(x => x.GetModelsByModelTypeAndManufacturer(modelTypeName, manufacturerName)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets a list of models by model type ID.
        /// Used for adding models to a modelTypes (group) list.
        /// </summary>
        /// <param name="modelTypeName">Name of the model type.</param>
        public IList<IModel> GetModelsByModelType(string modelTypeName)
        {
            try
            {
                _sessionProcess.OpenSession();;

                return _proxyFactory.CreateProxy<IModelService>().Call(x => x.GetModelsByModelType(modelTypeName)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets a generic model by manufacturer.
        /// </summary>
        /// <param name="modelTypeName">The model type name.</param>
        /// <param name="manufacturerName">Name of the manufacturer.</param>
        public IModel GetGenericModelByModelTypeAndManufacturer(string modelTypeName, string manufacturerName)
        {
            try
            {
                _sessionProcess.OpenSession();;

                // Returns a single model for the type and manufacturer pair rather than a list.
                // Its result goes through the same mapping as the other single-model lookups.
                return _proxyFactory.CreateProxy<IModelService>().Call(x => x.GetGenericModelByModelTypeAndManufacturer(modelTypeName, manufacturerName)).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets a list of models which are valid for Godot computers.
        /// </summary>
        public IList<IModel> GetModelsByGodot()
        {
            try
            {
                _sessionProcess.OpenSession();;

                return _proxyFactory.CreateProxy<IModelService>().Call(x => x.GetModelsByGodot()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets a list of models which are valid for Godot computers, filtered by model type or manufacturer name.
        /// </summary>
        /// <param name="modelTypeName">Name of the model type.</param>
        /// <param name="manufacturerName">Name of the manufacturer.</param>
        public IList<IModel> GetModelsByGodot(string modelTypeName, string manufacturerName)
        {
            try
            {
                _sessionProcess.OpenSession();

                // This overload narrows the Godot list by model type or manufacturer name. The
                // parameterless overload above returns the whole list.
                return _proxyFactory.CreateProxy<IModelService>().Call(x => x.GetModelsByGodot(modelTypeName, manufacturerName)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets a model by it's name and manufacturer.
        /// </summary>
        /// <param name="modelName">The model name.</param>
        /// <param name="manufacturerName">The model manufacturer name.</param>
        public IModel GetModelByNameAndManufacturer(string modelName, string manufacturerName)
        {
            try
            {
                _sessionProcess.OpenSession();;

                return _proxyFactory.CreateProxy<IModelService>().Call(x => x.GetModelByNameAndManufacturer(modelName, manufacturerName)).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Adds/updates a model.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="loadAll">if set to <c>true</c> all dependant entities are loaded from persistence.</param>
        /// <returns></returns>
        public IModel AddUpdateModel(IModel model, bool loadAll)
        {
            try
            {
                _sessionProcess.OpenSession();;

                // Validation runs before any data entity is built or sent. An invalid model
                // therefore never reaches the service, and the finally block still closes the
                // session when the exception is thrown.
                var v = model.Validate();
                if (!v.IsValid)
                    throw new VALTEMEX.Business.Core.ValidationException(v);

                // loadAll is passed into the data mapping to control whether dependent entities
                // are loaded from persistence. The saved entity returned by the service is mapped
                // back, so callers should use the returned instance rather than the one they
                // passed in.
                return
                    _proxyFactory.CreateProxy<IModelService>()
                        .Call(x => x.AddUpdateModel(model.ToDataEntity(loadAll)))
                        .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Deletes a model.
        /// </summary>
        /// <param name="model">The model.</param>
        public void DeleteModel(IModel model)
        {
            // The model is mapped with loadAll set to false, so dependent entities are not loaded
            // just to identify the row being deleted.
            _proxyFactory.CreateProxy<IModelService>().Call(x => x.DeleteModel(model.ToDataEntity(false)));
        }

        /// <summary>
        /// Deletes a mode by a ModelServerId.
        /// </summary>
        /// <param name="serverId">The model server id.</param>
        public void DeleteModelByServerId(long serverId)
        {
            _proxyFactory.CreateProxy<IModelService>().Call(x => x.DeleteModelByServerId(serverId));
        }

        /// <summary>
        /// Gets a list of changed models.
        /// </summary>
        public IList<IModel> GetChangedModels()
        {
            try
            {
                _sessionProcess.OpenSession();;

                return _proxyFactory.CreateProxy<IModelService>().Call(x => x.GetChangedModels()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Determines whether there are any changed models.
        /// </summary>
        public bool ChangedModelsExist()
        {
            // Returns only a flag, so callers can check for changes without transferring and
            // mapping the full list from GetChangedModels.
            return _proxyFactory.CreateProxy<IModelService>().Call(x => x.ChangedModelsExist());
        }

        /// <summary>
        /// Adds/updates a ModelDownload-live-record into the database
        /// </summary>
        /// <param name="contract">The contract.</param>
        public long AddUpdateModelDownload(ModelDownloadContract contract)
        {
            // The contract is sent as it is, with no mapping. The value returned is whatever long
            // the service reports for the record.
            return _proxyFactory.CreateProxy<IModelService>().Call(x => x.AddUpdateModelDownload(contract));
        }

        /// <summary>
        ///     Gets a very quick list of models for a specific modeltype and manufacturer with search filter included.
        /// </summary>
        /// <param name="modelTypeId">The model type identifier.</param>
        /// <param name="manufacturerId">The manufacturer identifier.</param>
        /// <param name="modelQuery">The model query.</param>
        /// <param name="count">The count.</param>
        /// <returns></returns>
        public System.Data.DataTable GetFastModelListByModelTypeAndManufacturerAndSearchQuery(
            Core.Identifier<Business.Contracts.Entities.IModelType> modelTypeId, Core.Identifier<Business.Contracts.Entities.IManufacturer> manufacturerId, string modelQuery,
            int count)
        {
            try
            {
                _sessionProcess.OpenSession();;

                // The DataTable is returned unmapped. Its columns are whatever the service
                // produces, which keeps this listing lighter than building entity objects. count
                // is passed through to the service, and the service decides how it limits the
                // result.
                return
                    _proxyFactory.CreateProxy<IModelService>()
                        .Call(
                            x =>
                                x.GetFastModelListByModelTypeAndManufacturerAndSearchQuery(modelTypeId.ToType<Data.Contracts.Entities.IModelType>(),
                                    manufacturerId.ToType<Data.Contracts.Entities.IManufacturer>(), modelQuery, count));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <inheritdoc />
        public IList<IModel> GetModelsByFilter(long modelTypeId, string manufacturerName, string modelName)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The light mapping is used here instead of the full one, so the returned models
                // may carry fewer populated members than those from the other list methods.
                return
                    _proxyFactory.CreateProxy<IModelService>()
                        .Call(x => x.GetModelsByFilter(modelTypeId, manufacturerName, modelName)).Select(x => x.ToBusinessEntityLight()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        #endregion

        #region Fields ----------------------------------------------------------------------------------------------

        /// <summary>
        /// Both dependencies are set once in the constructor. Each call creates a fresh service
        /// proxy from the factory.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        #endregion
    }
}
