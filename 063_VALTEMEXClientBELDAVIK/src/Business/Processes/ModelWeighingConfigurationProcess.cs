/*
 * Passes model weighing configuration requests to a remote IModelWeighingConfigurationService.
 * Each call gets a fresh proxy from the factory. Results come back as data-contract entities and
 * are translated into business entities, and outgoing entities are translated into data entities
 * first. Every lookup and the add/update call open a session first and close it in a finally
 * block, so the session is closed even when the service call or the translation throws. The bulk
 * file load and the download save call the service with no session around them. The device
 * comparison works only on the two objects passed in and uses neither proxy nor session.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using System.Collections.Generic;
using System.Linq;
using Bus = VALTEMEX.Client.BELDAVIK.Business;
using BusT = VALTEMEX.Client.BELDAVIK.Business.Translations;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ModelWeighingConfigurationProcess : Bus.Contracts.Processes.IModelWeighingConfigurationProcess
    {
        /// <summary>
        /// No proxy is held between calls: each method asks this factory for a new
        /// IModelWeighingConfigurationService proxy.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;
        /// <summary>
        /// Shared session handling: the lookups and the add/update call each pair one OpenSession
        /// with one CloseSession around their service call.
        /// </summary>
        private readonly Bus.Contracts.Processes.IExtendedSessionProcess _sessionProcess;

        public ModelWeighingConfigurationProcess(IProxyFactory proxyFactory, Business.Contracts.Processes.IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        /// <summary>
        /// All seven paths and the sequence number go to the service unchanged. No session is
        /// opened here and nothing is returned, so the caller sees only whether the call throws.
        /// </summary>
        public void BulkLoadModelWeighingConfigurationsFromFile(string path, string eccentricityPath, string sensitivityPath, string repeatabilityPath, string temperaturePath, string linearityPath, string tempTolerancePath, int sequenceNumber)
        {
            _proxyFactory.CreateProxy<IModelWeighingConfigurationService>()
                .Call(x => x.BulkLoadModelWeighingConfigurationsFromFile(path, eccentricityPath, sensitivityPath, repeatabilityPath, temperaturePath, linearityPath, tempTolerancePath, sequenceNumber));
        }

        /// <summary>
        /// Builds an empty business entity locally without contacting the service. Nothing is
        /// persisted until it is passed to AddUpdateModelWeighingConfiguration.
        /// </summary>
        public IModelWeighingConfiguration InitializeModelWeighingConfiguration()
        {
            return new Bus.Entities.ModelWeighingConfiguration();
        }

        public IModelWeighingConfiguration GetModelWeighingConfiguration(Identifier<IModelWeighingConfiguration> modelWeighingConfiguration)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The business identifier is retyped with ToType to the data-contract entity type
                // the service expects. The single result is translated back before the finally
                // block closes the session.
                return BusT.ModelWeighingConfigurationTranslations.ToBusinessEntity(_proxyFactory.CreateProxy<IModelWeighingConfigurationService>()
                   .Call(x => x.GetModelWeighingConfiguration(modelWeighingConfiguration.ToType<Data.Contracts.Entities.IModelWeighingConfiguration>())));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByModelNameAndManufacturer(string modelName, string manufacturer)
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToList forces every item through the translation inside the try block. With a
                // deferred Select, translation would run after the finally block had already
                // closed the session.
                return _proxyFactory.CreateProxy<IModelWeighingConfigurationService>()
                   .Call(x => x.GetModelWeighingConfigurationsByModelNameAndManufacturer(modelName, manufacturer))
                       .Select(x => BusT.ModelWeighingConfigurationTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByModel(Identifier<IModel> model)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IModelWeighingConfigurationService>()
                    .Call(x => x.GetModelWeighingConfigurationsByModel(model.ToType<Data.Contracts.Entities.IModel>()))
                    .Select(x => BusT.ModelWeighingConfigurationTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByGodot()
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IModelWeighingConfigurationService>()
                    .Call(x => x.GetModelWeighingConfigurationsByGodot())
                    .Select(x => BusT.ModelWeighingConfigurationTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IModelWeighingConfiguration> GetModelWeighingConfigurationsByModelNameConfigurationAndManufacturer(string modelName, string configuraitonName, string manufacturer)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IModelWeighingConfigurationService>()
                    .Call(x => x.GetModelWeighingConfigurationsByModelNameConfigurationAndManufacturer(modelName, configuraitonName, manufacturer))
                        .Select(x => BusT.ModelWeighingConfigurationTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// loadAll is used only by the translation into a data entity. The caller gets back the
        /// translated entity that the service returns, not the object that was passed in.
        /// </summary>
        public IModelWeighingConfiguration AddUpdateModelWeighingConfiguration(IModelWeighingConfiguration configuration, bool loadAll)
        {
            try
            {
                _sessionProcess.OpenSession();
                return BusT.ModelWeighingConfigurationTranslations.ToBusinessEntity(_proxyFactory.CreateProxy<IModelWeighingConfigurationService>()
                    .Call(x => x.AddUpdateModelWeighingConfiguration(BusT.ModelWeighingConfigurationTranslations.ToDataEntity(configuration, loadAll))));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The contract object goes to the service as is, with no translation and no session. The
        /// long result is whatever the service returns.
        /// </summary>
        public long AddUpdateModelWeighingConfigurationDownload(VALTEMEX.Client.BELDAVIK.Contracts.ModelWeighingConfigurationContract modelWeighingConfigurationDownload)
        {
            return _proxyFactory.CreateProxy<IModelWeighingConfigurationService>().Call(x=> x.AddUpdateModelWeighingConfigurationDownload(modelWeighingConfigurationDownload));
        }

        /// <summary>
        /// Field-by-field match that stops at the first difference. Capacity1 and D1 are compared
        /// with Equals and the other capacities, divisions and E values with ==. Class, RangeType
        /// and UnitOfMeasure match by EntityId.Id, so two different objects carrying the same id
        /// count as equal. Those three references must be non-null on both sides whenever the
        /// earlier fields all match. For example, equal capacities with different D2 values return
        /// false before Class is ever read.
        /// </summary>
        public bool EqualsDeviceWeighingConfiguration(IModelWeighingConfiguration modelWeighingConfiguration, IDeviceWeighingConfiguration deviceWeighingConfiguration)
        {
            return modelWeighingConfiguration.Capacity1.Equals(deviceWeighingConfiguration.Capacity1) && 
                modelWeighingConfiguration.Capacity2 == deviceWeighingConfiguration.Capacity2 && 
                modelWeighingConfiguration.Capacity3 == deviceWeighingConfiguration.Capacity3 && 
                modelWeighingConfiguration.Capacity4 == deviceWeighingConfiguration.Capacity4 &&
                modelWeighingConfiguration.D1.Equals(deviceWeighingConfiguration.D1) &&
                modelWeighingConfiguration.D2 == deviceWeighingConfiguration.D2 &&
                modelWeighingConfiguration.D3 == deviceWeighingConfiguration.D3 &&
                modelWeighingConfiguration.D4 == deviceWeighingConfiguration.D4 &&
                modelWeighingConfiguration.E1 == deviceWeighingConfiguration.E1 &&
                modelWeighingConfiguration.E2 == deviceWeighingConfiguration.E2 &&
                modelWeighingConfiguration.E3 == deviceWeighingConfiguration.E3 &&
                modelWeighingConfiguration.E4 == deviceWeighingConfiguration.E4 &&
                modelWeighingConfiguration.Class.EntityId.Id == deviceWeighingConfiguration.Class.EntityId.Id &&
                modelWeighingConfiguration.RangeType.EntityId.Id == deviceWeighingConfiguration.RangeType.EntityId.Id &&
                modelWeighingConfiguration.UnitOfMeasure.EntityId.Id == deviceWeighingConfiguration.UnitOfMeasure.EntityId.Id;
        }
    }
}
