/*
 * Reads length units of measure through ILengthUnitOfMeasureService, opening a session before each
 * call and closing it in a finally block. It translates the returned data entities into business
 * entities while the session is still open.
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
    public class  LengthUnitOfMeasureProcess : ILengthUnitOfMeasureProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public LengthUnitOfMeasureProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory             = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        
        public IEnumerable<ILengthUnitOfMeasure> GetAllUnitsOfMeasure()
        {
            try
            {
                _sessionProcess.OpenSession();

                // Declared as IEnumerable but built with ToList inside the try, so callers receive
                // a finished list rather than a query that would run after the session closes.
                return _proxyFactory.CreateProxy<ILengthUnitOfMeasureService>()
                    .Call(x => x.GetAllUnitsOfMeasure())
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public ILengthUnitOfMeasure GetLengthUnitOfMeasureByName(string name)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The name is passed to the service unchanged, and ToBusinessEntity is applied to
                // whatever single entity the service returns.
                return _proxyFactory.CreateProxy<ILengthUnitOfMeasureService>()
                    .Call(x => x.GetLengthUnitOfMeasureByName(name))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
