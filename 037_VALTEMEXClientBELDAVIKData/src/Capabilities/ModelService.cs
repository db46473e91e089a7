/*
 * Reads, writes and deletes model records, and each method opens and disposes its own IDataAccess,
 * so no session or loaded entity carries over from one call to the next. Most lookups are LINQ
 * queries over Model or Linearity. One filtered search builds an NHibernate QueryOver with joins.
 * Bulk loads and download upserts run named scripts or commands with typed parameters. A bulk load
 * is followed by a tracking record that stores its sequence number. Deletes remove the model's
 * weighing configurations through the weighing-configuration service before removing the model
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.SqlCommand;
using NHibernate.Transform;
using Manufacturer = VALTEMEX.Client.BELDAVIK.Data.Entities.Manufacturer;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities {
    internal class ModelService : IModelService {
        private readonly IDataAccessComponent _dac;
        /// <summary>
        /// Used only by the two delete methods, to remove weighing configurations that reference a
        /// model.
        /// </summary>
        private readonly IModelWeighingConfigurationService _modelWeighingConfigurationService;
        /// <summary>
        /// Used only by BulkLoadModelsFromFile, to record each completed bulk load.
        /// </summary>
        private readonly IDataUpdateTrackingService _dataUpdateTrackingService;

        public ModelService( IDataAccessComponent dac,
                             IModelWeighingConfigurationService modelWeighingConfigurationService,
                               IDataUpdateTrackingService dataUpdateTrackingService ) {
            _dac = dac;
            _modelWeighingConfigurationService = modelWeighingConfigurationService;
            _dataUpdateTrackingService = dataUpdateTrackingService;
        }

        public void BulkLoadModelsFromFile( string path, int sequenceNumber ) {
            using ( IDataAccess dataAccess = _dac.Open() ) {
                // The tracking record is saved only after Execute returns, so a load that throws
                // leaves no tracking entry for its sequence number.
                dataAccess.Execute( Utility.GetBulkLoadScript( "Model", path ), null, false );
                _dataUpdateTrackingService.SaveDataUpdateTracking( new DataUpdateTracking {
                                                                                                      BulkLoaded = true,
                                                                                                      DataType = "Model",
                                                                                                      Disabled = false,
                                                                                                      SequenceNumber = sequenceNumber
                                                                                              } );
            }
        }

        public IModel GetModel( Identifier<IModel> modelId ) {
            using ( IDataAccess dataAccess = _dac.Open() ) {
                return dataAccess.Read<Model>( modelId.Id );
            }
        }

        public IModel GetModelByServerId( long serverId ) {
            using ( IDataAccess dataAccess = _dac.Open() ) {
                // Returns null when no model has this server id; if several share it, the first
                // row the query yields is returned.
                return dataAccess.Query<Model>().Where( m => m.ServerId == serverId ).FirstOrDefault();
            }
        }

        public IList<IModel> GetModelsByManufacturer( string manufacturerName ) {
            using ( IDataAccess dataAccess = _dac.Open() ) {
                // ToList runs the deferred query while the session is still open, and Cast then
                // turns the Model list into an IModel list.
                return dataAccess.Query<Model>().Where( m => m.Manufacturer.Name == manufacturerName ).ToList().Cast<IModel>().ToList();
            }
        }

        public IList<IModel> GetModelsByModelTypeAndManufacturer( string modelTypeName, string manufacturerName ) {
            using ( IDataAccess dataAccess = _dac.Open() ) {
                return dataAccess.Query<Model>().Where( m => m.ModelType.Name == modelTypeName && m.Manufacturer.Name == manufacturerName ).ToList().Cast<IModel>().ToList();
            }
        }

        public IModel GetGenericModelByModelTypeAndManufacturer( string modelTypeName, string manufacturerName ) {
            using ( IDataAccess dataAccess = _dac.Open() ) {
                // SingleOrDefault returns null when nothing matches and throws when more than one
                // generic model shares the type and manufacturer.
                return dataAccess.Query<Model>().Where( m => m.ModelType.Name == modelTypeName && m.Manufacturer.Name == manufacturerName && m.IsGeneric ).SingleOrDefault();
            }
        }

        public IList<IModel> GetModelsByModelType( string modelTypeName ) {
            using ( IDataAccess dataAccess = _dac.Open() ) {
                return dataAccess.Query<Model>().Where( m => m.ModelType.Name == modelTypeName ).ToList().Cast<IModel>().ToList();
            }
        }

        public IList<IModel> GetModelsByGodot() {
            using ( IDataAccess dataAccess = _dac.Open() ) {
                // Yields only models that have at least one Linearity row, reached through that
                // row's configuration; Distinct collapses a model with several linearity rows into
                // one entry.
                return dataAccess.Query<Linearity>().Select( l => l.Configuration.Model ).Distinct().ToList();
            }
        }

        public IList<IModel> GetModelsByGodot( string modelTypeName, string manufacturerName ) {
            using ( IDataAccess dataAccess = _dac.Open() ) {
                // Same as the parameterless overload, but restricted to models whose manufacturer
                // and model type names match exactly.
                return
                        dataAccess.Query<Linearity>().Where(
                                l => l.Configuration.Model.Manufacturer.Name == manufacturerName && l.Configuration.Model.ModelType.Name == modelTypeName ).Select( l => l.Configuration.Model ).Distinct().ToList();
            }
        }

        public IModel GetModelByNameAndManufacturer( string modelName, string manufacturerName ) {
            using ( IDataAccess dataAccess = _dac.Open() ) {
                return dataAccess.Query<Model>().Where( m => m.Name == modelName && m.Manufacturer.Name == manufacturerName ).FirstOrDefault();
            }
        }

        public IModel AddUpdateModel( IModel model ) {
            using ( IDataAccess dataAccess = _dac.Open() ) {
                // A model counts as existing when name, manufacturer id and model type id all
                // match, so the same name under another manufacturer or type is a different model.
                Model existingModel = dataAccess.Query<Model>().Where( m => m.Name == model.Name && m.Manufacturer.Id == model.Manufacturer.Id && m.ModelType.Id == model.ModelType.Id ).FirstOrDefault();
                if ( existingModel != null ) {
                    // The incoming model takes the stored row's id; for example, an incoming model
                    // matching row 42 is saved with id 42.
                    model.EntityId.Id = existingModel.EntityId.Id;
                }

                // The cast needs the concrete Model entity, and any other IModel implementation
                // throws InvalidCastException. The id returned by Save is written back onto the
                // caller's object, which is also the return value.
                model.EntityId.Id = ( (Model)model ).Save( dataAccess );

                return model;
            }
        }

        public IList<IModel> GetChangedModels() {
            using ( IDataAccess dataAccess = _dac.Open() ) {
                // Models with no ServerId are the ones reported as changed; ChangedModelsExist
                // uses the same test.
                return dataAccess.Query<Model>().Where( m => m.ServerId == null ).ToList().Cast<IModel>().ToList();
            }
        }

        public void DeleteModel( IModel model ) {
            using ( IDataAccess dataAccess = _dac.Open() ) {
                // Configurations that reference the model are deleted one by one through the other
                // service before the model is read by its entity id in this session and deleted.
                dataAccess.Query<ModelWeighingConfiguration>().Where( x => x.Model.Id == model.Id ).ForEach( x => _modelWeighingConfigurationService.DeleteModelWeighingConfiguration( x ) );
                dataAccess.Delete<Model>( dataAccess.Read<Model>( model.EntityId.Id ) );
            }
        }

        public void DeleteModelByServerId( long serverId ) {
            using ( IDataAccess dataAccess = _dac.Open() ) {
                // The HasValue check keeps models without a server id from matching. When no model
                // matches, nothing is deleted and no error is raised.
                Model model = dataAccess.Query<Model>().FirstOrDefault( x => x.ServerId.HasValue && x.ServerId.Value == serverId );
                if ( model != null ) {
                    dataAccess.Query<ModelWeighingConfiguration>().Where( x => x.Model.Id == model.Id ).ForEach( x => _modelWeighingConfigurationService.DeleteModelWeighingConfiguration( x ) );
                    dataAccess.Delete<Model>( model );
                }
            }
        }

        public bool ChangedModelsExist() {
            using ( IDataAccess dataAccess = _dac.Open() ) {
                // Any stops at the first match, so it answers without loading every changed model.
                return dataAccess.Query<Model>().Any( m => m.ServerId == null );
            }
        }

        public long AddUpdateModelDownload( ModelDownloadContract contract ) {
            using ( IDataAccess dataAccess = _dac.Open() ) {
                // Parameter names and NHibernate types must match what the AddUpdateModelDownload
                // command expects; its scalar result comes back as a long.
                List<IParameter> parameters = new List<IParameter> {
                                                                           dataAccess.GetParameter( "ManufacturerServerId", contract.ManufacturerServerId, NHibernateUtil.Int64 ),
                                                                           dataAccess.GetParameter( "ModelTypeName", contract.ModelTypeName, NHibernateUtil.String ),
                                                                           dataAccess.GetParameter( "ModelName", contract.ModelName, NHibernateUtil.String ),
                                                                           dataAccess.GetParameter( "ProductHierarchy", contract.ProductHierarchy, NHibernateUtil.String ),
                                                                           dataAccess.GetParameter( "MaterialDescription", contract.MaterialDescription, NHibernateUtil.String ),
                                                                           dataAccess.GetParameter( "SAPDefined", contract.SAPDefined, NHibernateUtil.Boolean ),
                                                                           dataAccess.GetParameter( "FamilyName", contract.FamilyName, NHibernateUtil.String ),
                                                                           dataAccess.GetParameter( "StatusId", contract.StatusId, NHibernateUtil.Int32 ),
                                                                           dataAccess.GetParameter( "ServerId", contract.ServerId, NHibernateUtil.Int64 ),
                                                                           dataAccess.GetParameter( "IsGeneric", contract.IsGeneric, NHibernateUtil.Boolean ),
                                                                           dataAccess.GetParameter( "Approved", contract.Approved, NHibernateUtil.Boolean )
                                                                   };
                return dataAccess.ExecuteScalar<long>( "AddUpdateModelDownload", parameters, true );
            }
        }

        public DataTable GetFastModelListByModelTypeAndManufacturerAndSearchQuery( Identifier<IModelType> modelTypeId, Identifier<IManufacturer> manufacturerId, string modelQuery, int count ) {
            using ( IDataAccess dataAccess = _dac.Open() ) {
                // Model type and manufacturer ids are passed as Int32 parameters to
                // GetFastModelList, and the raw result is returned as a DataTable rather than as
                // entities.
                List<IParameter> parameters = new List<IParameter> {
                                                                           dataAccess.GetParameter( "ModelTypeID", modelTypeId.Id, NHibernateUtil.Int32 ),
                                                                           dataAccess.GetParameter( "ManufacturerID", manufacturerId.Id, NHibernateUtil.Int32 ),
                                                                           dataAccess.GetParameter( "ModelQuery", modelQuery, NHibernateUtil.String ),
                                                                           dataAccess.GetParameter( "Count", count, NHibernateUtil.Int32 )
                                                                   };
                return dataAccess.Execute( "GetFastModelList", parameters, true );
            }
        }

        public IEnumerable<IModel> GetModelsByFilter( long modelTypeId, string manufacturerName, string modelName = null ) {
            using ( IDataAccess dataAccess = _dac.Open() ) {
                ISession session = dataAccess.Session;
                Model model = null;
                ModelType type = null;
                VALTEMEX.Client.BELDAVIK.Data.Entities.Manufacturer manuf = null;
                // Trim is called without a null check, so a null manufacturerName throws
                // NullReferenceException, while modelName may be null.
                string trimmedManufacturerName = manufacturerName.Trim();

                // The type join is a left outer join, but the Where on type.Id still drops models
                // without a type. Manufacturer names are trimmed on both sides and compared
                // case-insensitively as an exact match, so " Abc " matches a stored "abc".
                IQueryOver<Model, Model> query = session.QueryOver(() => model)
                                                        .JoinAlias(d => d.ModelType, () => type, JoinType.LeftOuterJoin)
                                                        .Where(() => type.Id == modelTypeId)
                                                        .JoinAlias(d => d.Manufacturer, () => manuf, JoinType.InnerJoin)
                                                        .Where(() => manuf.Name.TrimStr().IsInsensitiveLike(trimmedManufacturerName, MatchMode.Exact));

                // If the query is not empty, then filter by the model name

                if (!string.IsNullOrEmpty(modelName))
                    {
                    string trimmedModelName = modelName.Trim();
                    // MatchMode.Start makes this a prefix match that ignores case, so "xy" matches
                    // a model named "XY-100".
                    query.Where(() => model.Name.TrimStr().IsInsensitiveLike(trimmedModelName, MatchMode.Start));
                    }

                // Eager fetches load ModelType and Manufacturer with the models, so they can be
                // read after the session closes. DistinctRootEntity removes duplicate models that
                // the joins can produce.
                query.Fetch(d => d.ModelType)
                    .Eager
                    .Fetch(d => d.Manufacturer)
                    .Eager
                    .TransformUsing(Transformers.DistinctRootEntity);

                // The session is disposed when this method returns, so the Future result is
                // enumerated into a list before then.
                return query.Future<IModel>().ToList();
            }
        }

        public IList<IModel> GetApprovedModels() {
            using ( IDataAccess dataAccess = _dac.Open() ) {
                // Only models with the Approved flag set are returned, materialised before the
                // session closes.
                return dataAccess.Query<Model>().Where( m => m.Approved ).ToList().Cast<IModel>().ToList();
            }
        }
    }
}
