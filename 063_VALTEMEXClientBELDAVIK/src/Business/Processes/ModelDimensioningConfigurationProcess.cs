/*
 * Reads and writes model dimensioning configurations through
 * IModelDimensioningConfigurationService and supplies the conversion from a business configuration
 * back to a data entity. The service-backed methods open a session, call a fresh proxy and close
 * the session in a finally block. AddUpdateModelDimensioningConfiguration first converts its
 * argument with the ToDataEntity extension, sends it, and translates the entity the service
 * returns into a business entity. The extension copies each field by hand and converts the nested
 * unit, model and dimensioner type values with their own ToDataEntity calls.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ModelDimensioningConfigurationProcess : IModelDimensioningConfigurationProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public ModelDimensioningConfigurationProcess(IProxyFactory proxyFactory,
            IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        /// <summary>
        /// Builds an empty business configuration locally with no session or service call; it is
        /// the concrete ModelDimensioningConfiguration type that ToDataEntity later accepts.
        /// </summary>
        public IModelDimensioningConfiguration InitializeModelDimensioningConfiguration()
        {
            return new ModelDimensioningConfiguration();
        }

        public IList<IModelDimensioningConfiguration> GetModelDimensioningConfigurationsByModelNameAndManufacturer(
            string modelName, string manufacturer)
        {
            try
            {
                _sessionProcess.OpenSession();

                return
                    _proxyFactory.CreateProxy<IModelDimensioningConfigurationService>()
                        .Call(x => x.GetModelDimensioningConfigurationsByModelNameAndManufacturer(modelName, manufacturer))
                        .Select(x => x.ToBusinessEntity())
                        .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IModelDimensioningConfiguration AddUpdateModelDimensioningConfiguration(
            IModelDimensioningConfiguration modelDimensioningConfiguration, bool loadAll = true)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Conversion to a data entity happens inside the open session, and loadAll is
                // passed on only to the model's conversion.
                return
                    _proxyFactory.CreateProxy<IModelDimensioningConfigurationService>()
                        .Call(x => x.AddUpdateModelDimensioningConfiguration(modelDimensioningConfiguration.ToDataEntity(_proxyFactory,loadAll)))
                        .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IModelDimensioningConfiguration GetModelDimensioningConfiguration(long modelDimensioningConfigurationId)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Looks up by a raw long id rather than an Identifier, so no retyping is needed
                // before the call.
                return
                    _proxyFactory.CreateProxy<IModelDimensioningConfigurationService>()
                        .Call(x => x.GetModelDimensioningConfiguration(modelDimensioningConfigurationId))
                        .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateModelDimensioningConfigurationDownload(ModelDimensioningConfigurationContract modelDimensioningConfigurationDownload)
        {
            // Hands the contract to the service and returns its long result without translation.
            return _proxyFactory.CreateProxy<IModelDimensioningConfigurationService>()
                .Call(x => x.AddUpdateModelDimensioningConfigurationDownload(modelDimensioningConfigurationDownload));
        }
    }
    
    public static class ModelDimensioningConfigurationExtensions
    {
        public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelDimensioningConfiguration ToDataEntity(
            this Business.Contracts.Entities.IModelDimensioningConfiguration interfaceEntity, IProxyFactory proxyFactory, bool loadAll)
        {
            // The cast accepts ModelDimensioningConfiguration and types derived from it; a null
            // argument or any other IModelDimensioningConfiguration implementation yields null
            // instead of an exception.
            var entity = interfaceEntity as ModelDimensioningConfiguration;
            if (entity == null)
            {
                return null;
            }
            // The data entity comes from the global container rather than new, so its concrete
            // type is whatever is registered for the data-contract interface.
            var dataEntity = VALTEMEX.Core.Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelDimensioningConfiguration>();
            dataEntity.ConveyorSpeedUnitOfMeasure =
                entity.ConveyorSpeedUnitOfMeasure.ToDataEntity();
            dataEntity.MaxConveyorSpeed = entity.MaxConveyorSpeed;
            dataEntity.MaxObjectSize = entity.MaxObjectSize;
            dataEntity.MinObjectSize = entity.MinObjectSize;
            dataEntity.Readability = entity.Readability;
            dataEntity.Tolerance = entity.Tolerance;
            // Only the model conversion takes loadAll; the unit-of-measure and dimensioner type
            // conversions take no extra arguments.
            dataEntity.Model = entity.Model.ToDataEntity(loadAll);
            dataEntity.Name = entity.Name;
            dataEntity.UnitOfMeasure = entity.UnitOfMeasure.ToDataEntity();
            // Only the numeric Id is copied onto the EntityId object the resolved entity already
            // carries; that object itself is not replaced.
            dataEntity.EntityId.Id = entity.EntityId.Id;
            dataEntity. DimensionerType = entity.DimensionerType.ToDataEntity();
            return dataEntity;
            
        }
    }
}
