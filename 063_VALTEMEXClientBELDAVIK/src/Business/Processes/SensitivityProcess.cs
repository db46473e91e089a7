/*
 * Wraps the sensitivity service for the business layer. Each data method opens a session, builds a
 * fresh ISensitivityService proxy from the injected factory, converts business entities or
 * identifiers to data-contract types, makes one call, translates the result back and closes the
 * session in a finally block. The two constructor dependencies are the only state shared between
 * calls, and InitializeSensitivity alone works without a session or proxy.
 */
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Client.BELDAVIK.Business.Contracts;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;


namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class SensitivityProcess : ISensitivityProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public SensitivityProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public ISensitivity InitializeSensitivity()
        {
            // Builds a new business entity locally; no session is opened and no service call is
            // made.
            return new Entities.Sensitivity();
        }

        /// <summary>
        /// OpenSession sits inside the try, so CloseSession runs even when opening the session, the
        /// remote call or ToBusinessEntity throws.
        /// </summary>
        public ISensitivity GetSensitivityByConfiguration(Identifier<IModelWeighingConfiguration> configurationId)
        {
            try
            {
                _sessionProcess.OpenSession();

                var ds = _proxyFactory.CreateProxy<ISensitivityService>();
                // The business identifier is retyped to the data-contract configuration interface
                // before it crosses the proxy.
                return ds.Call(x => x.GetSensitivityByConfiguration(configurationId.ToType<Data.Contracts.Entities.IModelWeighingConfiguration>()))
                    .ToBusinessEntity();
                
            }
            finally
            {
                _sessionProcess.CloseSession();
            }

        }

        public ISensitivity SaveSensitivity(ISensitivity sensitivity, bool loadAll)
        {
            try
            {
                _sessionProcess.OpenSession();

                var ds = _proxyFactory.CreateProxy<ISensitivityService>();
                return ds.Call(x => x.SaveSensitivity(sensitivity.ToDataEntity(loadAll))).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }      

        /// <summary>
        /// Converts with loadAll set to false and discards whatever Call returns.
        /// </summary>
        public void DeleteSensitivity(ISensitivity sensitivity)
        {
            try
            {
                _sessionProcess.OpenSession();

                var ds = _proxyFactory.CreateProxy<ISensitivityService>();
                ds.Call(x => x.DeleteSensitivity(sensitivity.ToDataEntity(false)));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
