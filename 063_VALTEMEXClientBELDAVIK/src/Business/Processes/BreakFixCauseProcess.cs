/*
 * Gives the business layer access to break-fix cause records held by a remote service, including
 * per-language localizations. Every method brackets a single service operation between OpenSession
 * and CloseSession on the shared session process, with the close in finally. Inside that bracket
 * it calls one operation through a proxy created from the factory. Lookups take a three-letter
 * language code that is forwarded to the service, and their data-contract results are converted
 * with BreakFixCauseTranslations. Writes and deletes return the service's own value or nothing.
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
    internal class BreakFixCauseProcess : IBreakFixCauseProcess
    {
        /// <summary>
        /// Asked for a new IBreakFixCauseService proxy in each method; no proxy is kept between
        /// calls.
        /// </summary>
        readonly IProxyFactory _proxyFactory;
        /// <summary>
        /// One instance serves all methods; its open and close calls are always paired within a
        /// single method.
        /// </summary>
        readonly IExtendedSessionProcess _sessionProcess;

        /// <summary>
        /// Dependencies are stored without checks; a null argument fails later, at first use.
        /// </summary>
        public BreakFixCauseProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IList<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IBreakFixCause> GetAllBreakFixCauses(string threeLetterLanguageCode)
        {
            try
            {
                // Placed inside the try so the finally block closes the session even when opening
                // fails.
                _sessionProcess.OpenSession();
                var result = _proxyFactory.CreateProxy<IBreakFixCauseService>()
                    .Call(x =>
                    {
                        return x.GetAllBreakFixCauses(threeLetterLanguageCode);
                    });
                // The projection is materialized with ToList before the finally block runs, so
                // translation happens while the session is open. Select throws
                // ArgumentNullException if the service returns null.
                return result.Select(x => BreakFixCauseTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                // Closes the session on every exit path; exceptions continue to the caller
                // afterwards.
                _sessionProcess.CloseSession();
            }
        }

        public VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IBreakFixCause GetBreakFixCause(Identifier<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IBreakFixCause> id, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                var result = _proxyFactory.CreateProxy<IBreakFixCauseService>()
                    .Call(x =>
                    {
                        // The identifier is retyped to the data-contract IBreakFixCause for the
                        // service; the language code is passed unchanged.
                        return x.GetBreakFixCause(id.ToType<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IBreakFixCause>(), threeLetterLanguageCode);

                    });
                return BreakFixCauseTranslations.ToBusinessEntity(result);
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Forwards the code and returns the service's long result without translation.
        /// </summary>
        public long AddUpdateBreakFixCauseDownload(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IBreakFixCauseService>()
                    .Call(x =>
                    {
                        return x.AddUpdateBreakFixCauseDownload(code);
                    });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The three-string tuple is handed on as received; its fields are not inspected here.
        /// </summary>
        public long AddUpdateBreakFixCauseLocalizationDownload(Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IBreakFixCauseService>()
                    .Call(x =>
                    {
                        return x.AddUpdateBreakFixCauseLocalizationDownload(download);
                    });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Same lookup as GetBreakFixCause, but keyed by code instead of by identifier.
        /// </summary>
        public VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IBreakFixCause GetBreakFixCauseByCode(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                var result = _proxyFactory.CreateProxy<IBreakFixCauseService>()
                    .Call(x =>
                    {
                        return x.GetBreakFixCauseByCode(code, threeLetterLanguageCode);

                    });
                return BreakFixCauseTranslations.ToBusinessEntity(result);
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Deletes by code alone; DeleteBreakFixCauseLocalization below takes a language code as
        /// well.
        /// </summary>
        public void DeleteBreakFixCause(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<IBreakFixCauseService>()
                    .Call(x =>
                    {
                        x.DeleteBreakFixCause(code);
                    });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Passes both the code and the language code, so the service can target one localization.
        /// </summary>
        public void DeleteBreakFixCauseLocalization(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<IBreakFixCauseService>()
                    .Call(x =>
                    {
                        x.DeleteBreakFixCauseLocalization(code, threeLetterLanguageCode);
                    });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
