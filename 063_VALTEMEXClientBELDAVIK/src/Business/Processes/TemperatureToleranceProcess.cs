/*
 * Reads, saves and deletes the temperature tolerance tied to a weighing configuration through a
 * remote service. Every operation wraps its single proxy call in OpenSession and a CloseSession in
 * finally, so the session is released whether the call succeeds or throws. Entities go to the
 * service through ToDataEntity and come back through ToBusinessEntity. The configuration lookup
 * returns a single tolerance, not a list.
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
#endregion
#region Business Translation
using VALTEMEX.Client.BELDAVIK.Business.Translations;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// TemperatureToleranceProcess
    /// </summary>
    internal class TemperatureToleranceProcess : ITemperatureToleranceProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public TemperatureToleranceProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public ITemperatureTolerance InitializeTemperatureTolerance()
        {
            // Creates a new TemperatureTolerance locally, without a service call.
            return new TemperatureTolerance();
        }

        /// <summary>
        /// Gets the temperature tolerance by configuration.
        /// </summary>
        /// <param name="configurationId">The configuration id.</param>
        /// <returns></returns>
        public ITemperatureTolerance GetTemperatureToleranceByConfiguration(Identifier<IModelWeighingConfiguration> configurationId)
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToType retypes the business identifier to the data-contract configuration type
                // the service expects. The single result is then translated back into a business
                // tolerance.
                return _proxyFactory.CreateProxy<ITemperatureToleranceService>().Call(x => x.GetTemperatureToleranceByConfiguration(configurationId.ToType<Data.Contracts.Entities.IModelWeighingConfiguration>())).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Saves the temperature tolerance.
        /// </summary>
        /// <param name="temperatureTolerance">The temperature tolerance.</param>
        /// <param name="loadAll">if set to true [load all].</param>
        /// <returns></returns>
        public ITemperatureTolerance SaveTemperatureTolerance(ITemperatureTolerance temperatureTolerance, bool loadAll)
        {
            try
            {
                _sessionProcess.OpenSession();
                // loadAll is forwarded unchanged to ToDataEntity. The caller gets the service's
                // response translated back, not the object that was passed in.
                return _proxyFactory.CreateProxy<ITemperatureToleranceService>().Call(x => x.SaveTemperatureTolerance(temperatureTolerance.ToDataEntity(loadAll))).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Deletes the temperature tolerance.
        /// </summary>
        /// <param name="temperatureTolerance">The temperature tolerance.</param>
        public void DeleteTemperatureTolerance(ITemperatureTolerance temperatureTolerance)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Deletion always translates with loadAll set to false and returns nothing to the
                // caller.
                _proxyFactory.CreateProxy<ITemperatureToleranceService>().Call(x => x.DeleteTemperatureTolerance(temperatureTolerance.ToDataEntity(false)));
            }
            finally
            {
                // Closes the session opened above even if translation or the delete call throws.
                _sessionProcess.CloseSession();
            }
        }
    }
}
