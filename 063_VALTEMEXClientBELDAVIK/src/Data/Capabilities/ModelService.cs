/*
 * Reads, saves and deletes Model records and runs model-related database commands against the
 * client's data store. Every method opens its own data access from the shared component inside a
 * using block, and finishes its query before that block closes. Models whose ServerId is null are
 * the ones treated as changed. Deleting a model first removes its weighing configurations through
 * the injected weighing configuration service. Bulk loading records a tracking entry through the
 * update tracking service.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Client.BELDAVIK.Data.Base;
using VALTEMEX.Client.BELDAVIK.Data.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using System;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Transform;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities {
    internal class ModelService : IModelService {
        private readonly IDataAccessComponent _dac;
        private readonly IModelWeighingConfigurationService _modelWeighingConfigurationService;
        private readonly IDataUpdateTrackingService _dataUpdateTrackingService;

        public ModelService(IDataAccessComponent dac, IModelWeighingConfigurationService modelWeighingConfigurationService,
                            IDataUpdateTrackingService dataUpdateTrackingService) {
            _dac = dac;
            _modelWeighingConfigurationService = modelWeighingConfigurationService;
            _dataUpdateTrackingService = dataUpdateTrackingService;
        }

        #region Implementation of IModelService

        /// <summary>
        /// Runs the bulk load script built for Model data from the file at path, then saves a
        /// tracking entry marking Model data as bulk loaded under the given sequence number; if the
        /// script throws, no tracking entry is written.
        /// </summary>
        public void BulkLoadModelsFromFile(string path, int sequenceNumber) {
            using (var dataAccess = _dac.Open()) {
                dataAccess.Execute(Utility.GetBulkLoadScript("Model", path), null, false);

                _dataUpdateTrackingService.SaveDataUpdateTracking(new DataUpdateTracking {
                                                                                             BulkLoaded = true,
                                                                                             DataType = "Model",
                                                                                             Disabled = false,
                                                                                             SequenceNumber = sequenceNumber
                                                                                         });
            }
        }

        public IModel GetModel(VALTEMEX.Core.Identifier<IModel> modelId) {
            using (var dataAccess = _dac.Open()) {
                return dataAccess.Read<Model>(modelId.Id);
            }
        }

        /// <summary>
        /// Returns the first model with this server id, or null when none has it.
        /// </summary>
        public IModel GetModelByServerId(long serverId) {
            using (var dataAccess = _dac.Open()) {
                return dataAccess.Query<Model>().Where(m => m.ServerId == serverId).FirstOrDefault();
            }
        }

        public IList<IModel> GetModelsByManufacturer(string manufacturerName) {
            using (var dataAccess = _dac.Open()) {
                // The query is materialised as a list of Model before the cast, so it runs while
                // the data access is still open; a manufacturer with no models yields an empty
                // list.
                return dataAccess.Query<Model>().Where(m => m.Manufacturer.Name == manufacturerName).ToList().Cast<IModel>().ToList();
            }
        }

        public IList<IModel> GetModelsByModelTypeAndManufacturer(string modelTypeName, string manufacturerName) {
            using (var dataAccess = _dac.Open()) {
                return
                    dataAccess.Query<Model>().Where(m => m.ModelType.Name == modelTypeName && m.Manufacturer.Name == manufacturerName).ToList().Cast
                        <IModel>().ToList();
            }
        }

        /// <summary>
        /// Unlike the list lookups, SingleOrDefault returns null when no generic model matches and
        /// throws when more than one does, so at most one generic model is expected per model type
        /// and manufacturer pair.
        /// </summary>
        public IModel GetGenericModelByModelTypeAndManufacturer(string modelTypeName, string manufacturerName) {
            using (var dataAccess = _dac.Open()) {
                return
                    dataAccess.Query<Model>().Where(m => m.ModelType.Name == modelTypeName && m.Manufacturer.Name == manufacturerName && m.IsGeneric).
                        SingleOrDefault();
            }
        }

        public IList<IModel> GetModelsByModelType(string modelTypeName) {
            using (var dataAccess = _dac.Open()) {
                return dataAccess.Query<Model>().Where(m => m.ModelType.Name == modelTypeName).ToList().Cast<IModel>().ToList();
            }
        }

        /// <summary>
        /// Returns each model that some Linearity's configuration refers to, with Distinct removing
        /// repeats when several Linearity rows share a model.
        /// </summary>
        public IList<IModel> GetModelsByGodot() {
            using (var dataAccess = _dac.Open()) {
                return dataAccess.Query<Linearity>().Select(l => l.Configuration.Model).Distinct().ToList();
            }
        }

        /// <summary>
        /// Works like the parameterless overload, limited to models of the named manufacturer and
        /// model type.
        /// </summary>
        public IList<IModel> GetModelsByGodot(string modelTypeName, string manufacturerName) {
            using (var dataAccess = _dac.Open()) {
                return
                    dataAccess.Query<Linearity>().Where(
                        l => l.Configuration.Model.Manufacturer.Name == manufacturerName && l.Configuration.Model.ModelType.Name == modelTypeName).
                        Select(l => l.Configuration.Model).Distinct().ToList();
            }
        }

        public IModel GetModelByNameAndManufacturer(string modelName, string manufacturerName) {
            using (var dataAccess = _dac.Open()) {
                return dataAccess.Query<Model>().Where(m => m.Name == modelName && m.Manufacturer.Name == manufacturerName).FirstOrDefault();
            }
        }

        /// <summary>
        /// An existing row matches on name, manufacturer id and model type id; the model must be a
        /// Model instance, because it is cast for Save.
        /// </summary>
        public IModel AddUpdateModel(IModel model) {
            using (var dataAccess = _dac.Open()) {
                var existingModel =
                    dataAccess.Query<Model>().FirstOrDefault(
                        m => m.Name == model.Name && m.Manufacturer.Id == model.Manufacturer.Id && m.ModelType.Id == model.ModelType.Id);

                // Example: if a stored model with the same name, manufacturer and type has id 42,
                // the incoming model takes id 42, so Save is called with 42 rather than the id the
                // caller supplied.
                if (existingModel != null) {
                    model.EntityId.Id = existingModel.EntityId.Id;
                }
                
                // The id returned by Save is written back, so the caller's object carries the
                // stored row's id.
                model.EntityId.Id = ((Model)model).Save(dataAccess);

                return model;
            }
        }

        /// <summary>
        /// A null ServerId is the test for a changed model; ChangedModelsExist applies the same
        /// test with Any.
        /// </summary>
        public IList<IModel> GetChangedModels() {
            using (var dataAccess = _dac.Open()) {
                return dataAccess.Query<Model>().Where(m => m.ServerId == null).ToList().Cast<IModel>().ToList();
            }
        }

        public void DeleteModel(IModel model) {
            using (var dataAccess = _dac.Open()) {
                // Weighing configurations that refer to this model are deleted first through their
                // own service, and only then is the model removed.
                dataAccess.Query<ModelWeighingConfiguration>().Where(x => x.Model.Id == model.Id).ForEach(
                    x => _modelWeighingConfigurationService.DeleteModelWeighingConfiguration(x));

                
                // Deletes the row read again by id in this data access, not the caller's instance.
                dataAccess.Delete(dataAccess.Read<Model>(model.EntityId.Id));
            }
        }

        public void DeleteModelByServerId(long serverId) {
            using (var dataAccess = _dac.Open()) {
                // HasValue guards the comparison; when no model has this server id, the method
                // does nothing.
                var modelToDelete = dataAccess.Query<Model>().FirstOrDefault(x => x.ServerId.HasValue && x.ServerId.Value == serverId);

                if (modelToDelete != null) {
                    // Same order as DeleteModel: dependent weighing configurations go before the
                    // model.
                    dataAccess.Query<ModelWeighingConfiguration>().Where(x => x.Model.Id == modelToDelete.Id).ForEach(
                        x => _modelWeighingConfigurationService.DeleteModelWeighingConfiguration(x));

                    dataAccess.Delete(modelToDelete);
                }
            }
        }

        public bool ChangedModelsExist() {
            using (var dataAccess = _dac.Open()) {
                return dataAccess.Query<Model>().Any(m => m.ServerId == null);
            }
        }

        /// <summary>
        /// Runs the AddUpdateModelDownload command with every contract field passed as a typed
        /// parameter and returns the single long value it produces.
        /// </summary>
        public long AddUpdateModelDownload(ModelDownloadContract contract) {
            using (var dataAccess = _dac.Open()) {
                var parameters = new List<VALTEMEX.Data.Core.Interfaces.IParameter>{ 
                    dataAccess.GetParameter("ManufacturerServerId", contract.ManufacturerServerId, NHibernate.NHibernateUtil.Int64),
                    dataAccess.GetParameter("ModelTypeName", contract.ModelTypeName, NHibernate.NHibernateUtil.String),
                    dataAccess.GetParameter("ModelName", contract.ModelName, NHibernate.NHibernateUtil.String),
                    dataAccess.GetParameter("ProductHierarchy", contract.ProductHierarchy, NHibernate.NHibernateUtil.String),
                    dataAccess.GetParameter("MaterialDescription", contract.MaterialDescription, NHibernate.NHibernateUtil.String),
                    dataAccess.GetParameter("SAPDefined", contract.SAPDefined, NHibernate.NHibernateUtil.Boolean),
                    dataAccess.GetParameter("FamilyName", contract.FamilyName, NHibernate.NHibernateUtil.String),
                    dataAccess.GetParameter("StatusId", contract.StatusId, NHibernate.NHibernateUtil.Int32),
                    dataAccess.GetParameter("ServerId", contract.ServerId, NHibernate.NHibernateUtil.Int64),
                    dataAccess.GetParameter("IsGeneric", contract.IsGeneric, NHibernate.NHibernateUtil.Boolean),

                 };
                 return dataAccess.ExecuteScalar<long>("AddUpdateModelDownload", parameters, true); 
            }
        }

        /// <summary>
        /// Runs the GetFastModelList command with the two ids, the search text and the count, and
        /// returns its rows as a DataTable.
        /// </summary>
        public DataTable GetFastModelListByModelTypeAndManufacturerAndSearchQuery(VALTEMEX.Core.Identifier<IModelType> modelTypeId, VALTEMEX.Core.Identifier<IManufacturer> manufacturerId, string modelQuery, int count) {
            using (var dataAccess = _dac.Open()) {
                return dataAccess.Execute("GetFastModelList", new List<VALTEMEX.Data.Core.Interfaces.IParameter> {
                    dataAccess.GetParameter("ModelTypeID", modelTypeId.Id, NHibernate.NHibernateUtil.Int32),
                    dataAccess.GetParameter("ManufacturerID", manufacturerId.Id, NHibernate.NHibernateUtil.Int32),
                    dataAccess.GetParameter("ModelQuery", modelQuery, NHibernate.NHibernateUtil.String),
                    dataAccess.GetParameter("Count", count, NHibernate.NHibernateUtil.Int32)
                }, true);
            }
        }

        #endregion

        /// <summary>
        /// Builds one criteria query with aliases for model, type and manufacturer, then returns
        /// its distinct models. manufacturerName must not be null, because Trim is called on it;
        /// modelName is optional.
        /// </summary>
        public IEnumerable<IModel> GetModelsByFilter(long modelTypeId, string manufacturerName, string modelName = null) {
            using (var dataAccess = _dac.Open()) {

                Model model = null;
                ModelType type = null;
                Manufacturer manuf = null;

                var trimmedManufacturerName = manufacturerName.Trim();

                // Manufacturer names match when they are equal after trimming on both sides and
                // ignoring case, so " acme " matches a stored "ACME".
                var results = dataAccess.Session.QueryOver(() => model)
                    .JoinAlias(d=>d.ModelType,()=>type,NHibernate.SqlCommand.JoinType.LeftOuterJoin).Where(()=> type.Id == modelTypeId)
                    .JoinAlias(d=>d.Manufacturer,()=>manuf,NHibernate.SqlCommand.JoinType.InnerJoin)
                    .Where(() => manuf.Name.TrimStr().IsInsensitiveLike(trimmedManufacturerName, MatchMode.Exact));

                // A null or empty modelName skips the name filter. Otherwise the trimmed name is a
                // case-insensitive prefix, so "ab " matches a stored "ABC-1". Where adds the
                // condition to the same query object, which is why its return value is not kept.
                if (!string.IsNullOrEmpty(modelName)) {

                    var trimmedModelName = modelName.Trim();

                    results.Where(() => model.Name.TrimStr().IsInsensitiveLike(trimmedModelName, MatchMode.Start));
                }


                // Eager fetches load each model's type and manufacturer in the same query, and
                // DistinctRootEntity collapses repeated root rows that the joins can produce into
                // one model each.
                results.Fetch(f => f.ModelType).Eager.Fetch(f => f.Manufacturer).Eager
                    .TransformUsing(Transformers.DistinctRootEntity);

                var dalcardi = results;

                // The future result is enumerated here, so the query runs while the data access is open.
                return dalcardi.Future<IModel>().ToList();

            }
        }
    }
}
