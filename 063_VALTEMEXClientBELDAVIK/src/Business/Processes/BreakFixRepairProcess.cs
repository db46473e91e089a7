/*
 * Connects the business layer to the remote break-fix repair service. Every method runs inside a
 * session it opens on the shared session process and closes in finally. Between those steps it
 * gets an IBreakFixRepairService proxy from the factory and makes one call through it. Queries
 * forward a three-letter language code and turn data-contract repairs into business entities with
 * BreakFixRepairTranslations. Add/update calls return the service's long directly, and deletes
 * return nothing.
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
    internal class BreakFixRepairProcess : IBreakFixRepairProcess
    {
        /// <summary>
        /// Supplies a proxy on each method call; none is held between calls.
        /// </summary>
        readonly IProxyFactory _proxyFactory;
        /// <summary>
        /// Used by every method to bracket its single service call; a session opened in one method
        /// is closed before that method returns.
        /// </summary>
        readonly IExtendedSessionProcess _sessionProcess;

        /// <summary>
        /// Stores both dependencies unchecked, so a null fails at first use.
        /// </summary>
        public BreakFixRepairProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IList<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IBreakFixRepair> GetAllBreakFixRepairs(string threeLetterLanguageCode)
        {
            try
            {
                // Inside the try, so CloseSession runs even when OpenSession throws.
                _sessionProcess.OpenSession();
                var result = _proxyFactory.CreateProxy<IBreakFixRepairService>()
                    .Call(x =>
                    {
                        return x.GetAllBreakFixRepairs(threeLetterLanguageCode);
                    });
                // ToList runs every translation before the finally block closes the session.
                // Select throws ArgumentNullException on a null service result.
                return result.Select(x => BreakFixRepairTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                // Executed on every exit path; any exception is rethrown to the caller after
                // closing.
                _sessionProcess.CloseSession();
            }
        }

        public VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IBreakFixRepair GetBreakFixRepair(Identifier<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IBreakFixRepair> id, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                var result = _proxyFactory.CreateProxy<IBreakFixRepairService>()
                    .Call(x =>
                    {
                        // The business identifier is retyped to the data-contract IBreakFixRepair
                        // via ToType; the language code is forwarded as given.
                        return x.GetBreakFixRepair(id.ToType<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IBreakFixRepair>(), threeLetterLanguageCode);

                    });
                return BreakFixRepairTranslations.ToBusinessEntity(result);
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Returns the service's long result unchanged, without translation.
        /// </summary>
        public long AddUpdateBreakFixRepairDownload(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IBreakFixRepairService>()
                    .Call(x =>
                    {
                        return x.AddUpdateBreakFixRepairDownload(code);
                    });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The tuple is forwarded without being read here.
        /// </summary>
        public long AddUpdateBreakFixRepairLocalizationDownload(Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IBreakFixRepairService>()
                    .Call(x =>
                    {
                        return x.AddUpdateBreakFixRepairLocalizationDownload(download);
                    });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Code-based counterpart of GetBreakFixRepair, with the same language code handling.
        /// </summary>
        public VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IBreakFixRepair GetBreakFixRepairByCode(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                var result = _proxyFactory.CreateProxy<IBreakFixRepairService>()
                    .Call(x =>
                    {
                        return x.GetBreakFixRepairByCode(code, threeLetterLanguageCode);

                    });
                return BreakFixRepairTranslations.ToBusinessEntity(result);
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Deletes by code alone; the localization delete below also needs a language code.
        /// </summary>
        public void DeleteBreakFixRepair(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<IBreakFixRepairService>()
                    .Call(x =>
                    {
                        x.DeleteBreakFixRepair(code);
                    });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Sends both values so the service can remove one language's localization for the code.
        /// </summary>
        public void DeleteBreakFixRepairLocalization(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<IBreakFixRepairService>()
                    .Call(x =>
                    {
                        x.DeleteBreakFixRepairLocalization(code, threeLetterLanguageCode);
                    });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
