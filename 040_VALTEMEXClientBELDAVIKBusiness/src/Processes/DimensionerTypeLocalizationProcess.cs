/*
 * Fetches dimensioner type translations for a language from the service. It opens a session around
 * the single call and closes it in a finally block, even when the call throws.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    public class DimensionerTypeLocalizationProcess : IDimensionerTypeLocalizationProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;
        public DimensionerTypeLocalizationProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }
        public IList<TypeLocalizationContract> GetTranslations(string threeLetterLanguageCode, string twoLetterDefaultLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToList copies the service result into a list before the session is closed.
                return _proxyFactory.CreateProxy<IDimensionerTypeLocalizationService>()
                                    .Call(T => T.GetTranslations(threeLetterLanguageCode, twoLetterDefaultLanguageCode)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
