/*
 * Forwards break-fix component reads, writes and deletes from the business layer to a remote
 * service. Each method opens a session on the shared session process, creates an
 * IBreakFixComponentService proxy from the factory, and runs one operation through the proxy's
 * Call. It then closes the session in finally, whatever the outcome. Reads pass a three-letter
 * language code through and convert results with BreakFixComponentTranslations. Add/update methods
 * return the service's long unchanged, and the two delete methods differ only in whether a
 * language code is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class BreakFixComponentProcess : IBreakFixComponentProcess
    {
        /// <summary>
        /// Proxies are requested from this factory on every call, never stored.
        /// </summary>
        readonly IProxyFactory _proxyFactory;
        /// <summary>
        /// Shared across all methods; each method opens exactly one session and closes it before
        /// returning.
        /// </summary>
        readonly IExtendedSessionProcess _sessionProcess;

        /// <summary>
        /// Neither argument is checked; a null surfaces only when a method first uses it.
        /// </summary>
        public BreakFixComponentProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IList<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IBreakFixComponent> GetAllBreakFixComponents(string threeLetterLanguageCode)
        {
            try
            {
                // Inside the try, so a failure while opening still leads to CloseSession in
                // finally.
                _sessionProcess.OpenSession();
                var result = _proxyFactory.CreateProxy<IBreakFixComponentService>()
                    .Call(x =>
                    {
                        return x.GetAllBreakFixComponents(threeLetterLanguageCode);
                    });
                // ToList evaluates the translation immediately, before the session is closed; a
                // deferred query would translate after CloseSession. A null result makes Select
                // throw ArgumentNullException.
                return result.Select(x => BreakFixComponentTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                // Always runs, on success or exception, and the exception propagates once the
                // session is closed.
                _sessionProcess.CloseSession();
            }
        }

        public VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IBreakFixComponent GetBreakFixComponent(Identifier<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IBreakFixComponent> id, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                var result = _proxyFactory.CreateProxy<IBreakFixComponentService>()
                    .Call(x =>
                    {
                        // ToType converts the business identifier into the data-contract
                        // IBreakFixComponent identifier the service expects.
                        return x.GetBreakFixComponent(id.ToType<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IBreakFixComponent>(), threeLetterLanguageCode);

                    });
                // One entity comes back, so it is translated directly instead of projected.
                return BreakFixComponentTranslations.ToBusinessEntity(result);
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The service's long result is returned as is, with no business-side translation.
        /// </summary>
        public long AddUpdateBreakFixComponentDownload(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IBreakFixComponentService>()
                    .Call(x =>
                    {
                        return x.AddUpdateBreakFixComponentDownload(code);
                    });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Forwards the tuple untouched; its three strings are interpreted only by the service.
        /// </summary>
        public long AddUpdateBreakFixComponentLocalizationDownload(Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IBreakFixComponentService>()
                    .Call(x =>
                    {
                        return x.AddUpdateBreakFixComponentLocalizationDownload(download);
                    });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Looks the component up by code rather than identifier, in the given language.
        /// </summary>
        public VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IBreakFixComponent GetBreakFixComponentByCode(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                var result = _proxyFactory.CreateProxy<IBreakFixComponentService>()
                    .Call(x =>
                    {
                        return x.GetBreakFixComponentByCode(code, threeLetterLanguageCode);

                    });
                return BreakFixComponentTranslations.ToBusinessEntity(result);
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Removes by code only; the localization-specific delete below also takes a language code.
        /// </summary>
        public void DeleteBreakFixComponent(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<IBreakFixComponentService>()
                    .Call(x =>
                    {
                        x.DeleteBreakFixComponent(code);
                    });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Both the code and the language code go to the service, scoping the delete to one
        /// localization.
        /// </summary>
        public void DeleteBreakFixComponentLocalization(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<IBreakFixComponentService>()
                    .Call(x =>
                    {
                        x.DeleteBreakFixComponentLocalization(code, threeLetterLanguageCode);
                    });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
