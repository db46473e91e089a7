/*
 * Reads every temperature unit of measure from the remote service inside its own session, closed
 * in a finally block even if the call or conversion throws, and returns them as business entities.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// Reads the temperature units of measure; the list is fetched inside its own session.
    /// </summary>
    internal class TemperatureUnitOfMeasureProcess : ITemperatureUnitOfMeasureProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        /// <summary>
        /// Both dependencies are stored as given and used by the single method below.
        /// </summary>
        public TemperatureUnitOfMeasureProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        /// <summary>
        /// Nothing is cached: each call opens a session, reaches the service again and returns a
        /// new list.
        /// </summary>
        public IList<ITemperatureUnitOfMeasure> GetAllTemperatureUnitOfMeasures()
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToList converts every unit while the session is still open.
                return _proxyFactory.CreateProxy<ITemperatureUnitOfMeasureService>().Call(x => x.GetAllTemperatureUnitOfMeasures())
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
