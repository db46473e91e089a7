/*
 * Connects the business layer to the model automatic weighing configuration service. Most methods
 * open the shared session, create a new proxy, make one call and close the session in a finally
 * block, translating between business and data entities on the way in and out. The contract-based
 * download and the bulk load from a file call the service without opening a session, and
 * InitializeModelAutomaticWeighingConfiguration makes no service call at all.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ModelAutomaticWeighingConfigurationProcess : IModelAutomaticWeighingConfigurationProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public ModelAutomaticWeighingConfigurationProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            // Stored without null checks, so a null dependency fails only when a method first uses
            // it.
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        /// <summary>
        /// Builds a new business entity locally, with no session and no service call; it can then
        /// be filled in and passed to AddUpdateModelAutomaticWeighingConfiguration.
        /// </summary>
        public IModelAutomaticWeighingConfiguration InitializeModelAutomaticWeighingConfiguration()
        {
            return new ModelAutomaticWeighingConfiguration();
        }

        public IList<IModelAutomaticWeighingConfiguration> GetModelAutomaticWeighingConfigurationsByModelNameAndManufacturer(string modelName, string manufacturer)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The service filters on both model name and manufacturer, and ToList translates
                // every result before the session closes.
                return _proxyFactory.CreateProxy<IModelAutomaticWeighingConfigurationService>().Call(x => x.GetModelAutomaticWeighingConfigurationsByModelNameAndManufacturer(modelName, manufacturer)).Select(x => ModelAutomaticWeighingConfigurationTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IModelAutomaticWeighingConfiguration AddUpdateModelAutomaticWeighingConfiguration(IModelAutomaticWeighingConfiguration modelAutomaticWeighingConfiguration, bool loadAll = true)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The business entity is converted to a data entity before the call, with loadAll
                // passed on to that translation, and the result is the translation of what the
                // service returns.
                return ModelAutomaticWeighingConfigurationTranslations.ToBusinessEntity(_proxyFactory.CreateProxy<IModelAutomaticWeighingConfigurationService>().Call(x => x.AddUpdateModelAutomaticWeighingConfiguration(ModelAutomaticWeighingConfigurationTranslations.ToDataEntity(modelAutomaticWeighingConfiguration, loadAll))));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IModelAutomaticWeighingConfiguration GetModelAutomaticWeighingConfiguration(long modelAutomaticWeighingConfigurationId)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The configuration is looked up by its numeric id, and the single result is
                // translated without list conversion.
                return ModelAutomaticWeighingConfigurationTranslations.ToBusinessEntity(_proxyFactory.CreateProxy<IModelAutomaticWeighingConfigurationService>().Call(x => x.GetModelAutomaticWeighingConfiguration(modelAutomaticWeighingConfigurationId)));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IModelAutomaticWeighingConfiguration> GetChangedModelAutomaticWeighingConfigurations()
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IModelAutomaticWeighingConfigurationService>().Call(x => x.GetChangedModelAutomaticWeighingConfigurations()).Select(x => ModelAutomaticWeighingConfigurationTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public bool GetChangedModelAutomaticWeighingConfigurationsExist()
        {
            try
            {
                _sessionProcess.OpenSession();

                // Returns the service's boolean directly, so a caller can check for changes
                // without fetching and translating the list.
                return _proxyFactory.CreateProxy<IModelAutomaticWeighingConfigurationService>().Call(x => x.GetChangedModelAutomaticWeighingConfigurationsExist());
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateModelAutomaticWeighingConfigurationDownload(ModelAutomaticWeighingConfigurationContract modelAutomaticWeighingConfigurationDownload)
        {
            // Opens no session and applies no translation: the contract object goes to the service
            // as it is, and the long result comes back unchanged.
            return _proxyFactory.CreateProxy<IModelAutomaticWeighingConfigurationService>().Call(x => x.AddUpdateModelAutomaticWeighingConfigurationDownload(modelAutomaticWeighingConfigurationDownload));
        }

        public void BulkLoadModelAutomaticWeighingConfigurationsFromFile(string path)
        {
            // Also runs without a session; only the path string is passed to the service, and this
            // method neither opens nor reads the file.
            _proxyFactory.CreateProxy<IModelAutomaticWeighingConfigurationService>().Call(x => x.BulkLoadModelAutomaticWeighingConfigurationsFromFile(path));
        }
    }
}
