/*
 * Gives the business layer access to model barcode configurations held behind
 * IModelBarcodeConfigurationService. Each method opens a session, creates a new service proxy,
 * makes one call and closes the session in a finally block, so a session lasts only for that
 * single call. Read methods convert data entities to business entities before returning. The
 * download method hands a ModelBarcodeConfigurationContract to the service and returns its long
 * result.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ModelBarcodeConfigurationProcess : IModelBarcodeConfigurationProcess
    {
        private readonly IProxyFactory _proxyFactory;
        /// <summary>
        /// Used by all four methods; the class keeps no other state, so calls can be made in any
        /// order.
        /// </summary>
        private readonly IExtendedSessionProcess _sessionProcess;

        public ModelBarcodeConfigurationProcess(IProxyFactory proxyFactory,
            IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IList<IModelBarcodeConfiguration> GetAllModelBarcodeConfigurations()
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IModelBarcodeConfigurationService>()
                    .Call(x => x.GetAllModelBarcodeConfigurations())
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IModelBarcodeConfiguration GetModelBarcodeConfiguration(Identifier<IModelBarcodeConfiguration> id)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The identifier is retyped to the data-contract interface before the call, and
                // the result is translated while the session is open.
                return _proxyFactory.CreateProxy<IModelBarcodeConfigurationService>()
                    .Call(x => x.GetModelBarcodeConfiguration(id.ToType<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelBarcodeConfiguration>()))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateModelBarcodeConfigurationDownload(ModelBarcodeConfigurationContract configurration)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The contract object goes to the service without translation, unlike the read
                // paths, which translate data entities.
                return _proxyFactory.CreateProxy<IModelBarcodeConfigurationService>()
                    .Call(x => x.AddUpdateModelBarcodeConfigurationDownload(configurration));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IModelBarcodeConfiguration> GetModelBarcodeConfigurationsByModelNameAndManufacturer(
            string modelName, string manufacturer)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Both filter strings are forwarded unchanged and the service does the matching;
                // ToList forces every translation to finish before the finally block closes the
                // session.
                return
                    _proxyFactory.CreateProxy<IModelBarcodeConfigurationService>()
                        .Call(x => x.GetModelBarcodeConfigurationsByModelNameAndManufacturer(modelName, manufacturer))
                        .Select(x => x.ToBusinessEntity())
                        .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
            
        }
    }
}
