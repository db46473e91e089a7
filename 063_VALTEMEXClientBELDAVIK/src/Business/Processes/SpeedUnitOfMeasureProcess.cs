/*
 * Reads speed units of measure from ISpeedUnitOfMeasureService and translates them to business
 * entities. Each call is wrapped in an OpenSession/CloseSession pair, with the close in finally so
 * it runs even when the proxy call or the translation throws.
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
    public class SpeedUnitOfMeasureProcess : ISpeedUnitOfMeasureProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public SpeedUnitOfMeasureProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IEnumerable<ISpeedUnitOfMeasure> GetAllSpeedUnitsOfMeasure()
        {
            try
            {
                _sessionProcess.OpenSession();
                // The list is built before leaving the try, so every translation finishes while
                // the session is still open.
                return _proxyFactory.CreateProxy<ISpeedUnitOfMeasureService>().Call(x => x.GetAllSpeedUnitsOfMeasure()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public ISpeedUnitOfMeasure GetSpeedUnitOfMeasureByName(string name)
        {
            try
            {
                _sessionProcess.OpenSession();
                // A single lookup needs no ToList because the translated entity is complete when
                // returned, which is before finally closes the session.
                return _proxyFactory.CreateProxy<ISpeedUnitOfMeasureService>().Call(x => x.GetSpeedUnitOfMeasureByName(name)).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
