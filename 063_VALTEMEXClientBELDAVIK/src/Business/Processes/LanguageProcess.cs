/*
 * Exposes language lookups, a download upsert and a delete to the business layer by forwarding
 * each call to the language service through a proxy. Every public method follows the same pattern:
 * open a session on the injected session process, create a fresh ILanguageService proxy, make one
 * call, translate any returned data entities into business entities, and close the session in a
 * finally block so it is closed even when the service call throws. The class keeps no state of its
 * own beyond the two injected collaborators.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class LanguageProcess : ILanguageProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public LanguageProcess(
            IProxyFactory proxyFactory,
            IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IList<ILanguage> GetAllLanguages()
        {
            try
            {
                _sessionProcess.OpenSession();

                // ToList forces the deferred Select to run here, while the session is still open;
                // without it the translation would only run when the caller enumerates, after
                // CloseSession in the finally block.
                return _proxyFactory.CreateProxy<ILanguageService>().Call(x => x.GetAllLanguages()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public ILanguage GetLanguage(Identifier<ILanguage> id)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The business identifier is converted to the data-contract identifier type that
                // the service signature takes before the lookup, and the single result is
                // translated back into a business language.
                return _proxyFactory.CreateProxy<ILanguageService>().Call(x => x.GetLanguage(id.ToType<Data.Contracts.Entities.ILanguage>())).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        
        
        public long AddUpdateLanguageDownload(System.Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The three strings are passed through untouched and the service's long result is
                // returned as is; no translation is applied in either direction.
                return _proxyFactory.CreateProxy<ILanguageService>().Call(x => x.AddUpdateLanguageDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }


        public ILanguage GetLanguageByThreeLetterLanguageCode(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<ILanguageService>().Call(x => x.GetLanguageByThreeLetterLanguageCode(threeLetterLanguageCode)).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public ILanguage GetLanguageByTwoLetterLanguageCode(string TwoLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ILanguageService>().Call(x => x.GetLanguageByTwoLetterLanguageCode(TwoLetterLanguageCode)).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteLanguage(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                _proxyFactory.CreateProxy<ILanguageService>().Call(x => x.DeleteLanguage(threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

    }
}
