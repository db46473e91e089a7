/*
 * Reads length units of measure from the service, opening the shared session before each call and
 * closing it in a finally block, and translates the returned data entities into business entities.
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
    public class LengthUnitOfMeasureProcess : ILengthUnitOfMeasureProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public LengthUnitOfMeasureProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            // The dependencies are stored without null checks, so a null argument shows up as a
            // NullReferenceException on the first method call instead of here.
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IEnumerable<ILengthUnitOfMeasure> GetAllUnitsOfMeasure()
        {
            try
            {
                _sessionProcess.OpenSession();

                // ToList runs the translation inside the try, while the session is still open.
                return _proxyFactory.CreateProxy<ILengthUnitOfMeasureService>().Call(x => x.GetAllUnitsOfMeasure()).Select(x => LengthUnitOfMeasureTranslations.ToBusinessEntity(x)).ToList();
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

                // The name is passed to the service unchanged, and the single result is translated
                // directly.
                return LengthUnitOfMeasureTranslations.ToBusinessEntity(_proxyFactory.CreateProxy<ILengthUnitOfMeasureService>().Call(x => x.GetLengthUnitOfMeasureByName(name)));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
