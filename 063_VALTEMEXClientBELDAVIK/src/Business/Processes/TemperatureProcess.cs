/*
 * Loads, saves and deletes temperature entries through a remote service. Each operation opens a
 * session before the call and closes it in a finally block. Business entities are translated to
 * data entities on the way out and back to business entities on the way in. Configuration
 * identifiers are retyped to the data-contract configuration type before they are sent. Nothing is
 * cached, so every read reaches the service.
 */
#region Bussines Contracts
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
#endregion
#region Business Entities
using VALTEMEX.Client.BELDAVIK.Business.Entities;
#endregion
#region Core
using VALTEMEX.Core;
#endregion
#region Service Contracts
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
#endregion
#region Service Proxy
using VALTEMEX.Service.Proxy;
#endregion
#region System
using System.Collections.Generic;
using System.Linq;
#endregion
#region Business Translation
using VALTEMEX.Client.BELDAVIK.Business.Translations;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// TemperatureProcess
    /// </summary>
    internal class TemperatureProcess : ITemperatureProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public TemperatureProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public ITemperature InitializeTemperature()
        {
            // Creates a new Temperature locally; nothing is sent to the service until it is passed
            // to SaveTemperature.
            return new Temperature();
        }

        /// <summary>
        /// Gets the temperature by configuration.
        /// </summary>
        /// <param name="configurationId">The configuration id.</param>
        /// <returns></returns>
        public IList<ITemperature> GetTemperatureByConfiguration(Identifier<IModelWeighingConfiguration> configurationId)
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToType converts the identifier so the service receives one typed to the
                // data-contract configuration. The results are translated one by one into a new
                // list.
                return _proxyFactory.CreateProxy<ITemperatureService>().Call(x => x.GetTemperatureByConfiguration(configurationId.ToType<Data.Contracts.Entities.IModelWeighingConfiguration>())).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Saves the temperature.
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="loadAll">if set to true [load all].</param>
        /// <returns></returns>
        public ITemperature SaveTemperature(ITemperature temperature, bool loadAll)
        {
            try
            {
                _sessionProcess.OpenSession();
                // loadAll is passed straight to ToDataEntity. The value returned is what the
                // service sends back after saving, translated into a business entity.
                return _proxyFactory.CreateProxy<ITemperatureService>().Call(x => x.SaveTemperature(temperature.ToDataEntity(loadAll))).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Deletes the temperature.
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        public void DeleteTemperature(ITemperature temperature)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Deletion always translates with loadAll set to false, whereas in SaveTemperature
                // the caller chooses the value.
                _proxyFactory.CreateProxy<ITemperatureService>().Call(x => x.DeleteTemperature(temperature.ToDataEntity(false)));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
