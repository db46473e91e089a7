using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// Business Process class for the DimensionerTypeLocalization.
    /// </summary>
    public class DimensionerTypeLocalizationProcess : IDimensionerTypeLocalizationProcess
    {
        #region ReadOnly Fields

        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DimensionerTypeLocalizationProcess"/> class.
        /// </summary>
        /// <param name="proxyFactory">The proxy factory.</param>
        /// <param name="sessionProcess">The session process.</param>
        public DimensionerTypeLocalizationProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        #endregion

        #region IDimensionerTypeLocalizationProcess Implementations

        /// <summary>
        /// Gets the translations.
        /// </summary>
        /// <param name="threeLetterLanguageCode">The three letter language code.</param>
        /// <param name="twoLetterDefaultLanguageCode">The two letter default language code.</param>
        /// <returns></returns>
        public IList<TypeLocalizationContract> GetTranslations(string threeLetterLanguageCode, string twoLetterDefaultLanguageCode)
        {
            try
            {
                // The session is closed in finally even if the service call or ToList throws.
                _sessionProcess.OpenSession();

                // ToList materializes the translations while the session is still open, so callers
                // can enumerate them after it closes.
                return _proxyFactory.CreateProxy<IDimensionerTypeLocalizationService>()
                    .Call(x => x.GetTranslations(threeLetterLanguageCode, twoLetterDefaultLanguageCode)).ToList();
            }
            finally { _sessionProcess.CloseSession(); }
        }

        #endregion
    }
}
