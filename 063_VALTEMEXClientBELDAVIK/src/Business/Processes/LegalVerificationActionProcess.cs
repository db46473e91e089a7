/*
 * Wraps each call to the legal verification action service in its own session. Every method opens
 * a session through the shared session process, creates a fresh service proxy from the factory,
 * invokes one service operation, and closes the session in a finally block whether the call
 * returns or throws. Read methods translate the returned data entities into business entities with
 * ToBusinessEntity and build their lists before the session closes. Add/update download methods
 * forward their tuple unchanged and return the service's long result; the delete methods return
 * nothing.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Core;
using System;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class LegalVerificationActionProcess : ILegalVerificationActionProcess
    {
        private readonly IProxyFactory _proxyFactory;
        /// <summary>
        /// Session wrapper used by every method; each OpenSession here is paired with a
        /// CloseSession in the same method's finally block, and the class keeps no other state, so
        /// methods can be called in any order.
        /// </summary>
        private readonly IExtendedSessionProcess _sessionProcess;

        public LegalVerificationActionProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IList<ILegalVerificationAction> GetAllILegalVerificationActions(string threeLetterLanguageCode)
        {
            try
            {
                // Opening inside the try means CloseSession runs on every exit path, so no session
                // is left open when the proxy call or the translation throws.
                _sessionProcess.OpenSession();

                // ToList runs inside the try, so each item is translated while the session is
                // still open; returning the bare Select would defer translation until after the
                // finally block had closed the session.
                return _proxyFactory.CreateProxy<ILegalVerificationActionService>()
                    .Call(x => x.GetAllILegalVerificationActions(threeLetterLanguageCode))
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public ILegalVerificationAction GetLegalVerificationAction(Identifier<ILegalVerificationAction> id,
            string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The business identifier is retyped to the data-contract interface that the
                // service signature takes, and the single returned entity is translated before the
                // session closes.
                return _proxyFactory.CreateProxy<ILegalVerificationActionService>()
                    .Call(x => x.GetLegalVerificationAction(id.ToType<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ILegalVerificationAction>(), threeLetterLanguageCode))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateLegalVerificationActionDownload(Tuple<string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The one-string tuple goes to the service as is; no validation or translation
                // happens here, and the long the service returns is passed straight back.
                return
                    _proxyFactory.CreateProxy<ILegalVerificationActionService>()
                        .Call(x => x.AddUpdateLegalVerificationActionDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateLegalVerificationActionLocalizationDownload(
            Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return
                    _proxyFactory.CreateProxy<ILegalVerificationActionService>()
                        .Call(x => x.AddUpdateLegalVerificationActionLocalizationDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateLegalVerificationActionOptionDownload(
            Tuple<string, string, string, bool, int?> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Same pattern as the other download methods, with a five-item tuple whose last
                // field is a nullable int, so a null there reaches the service unchanged.
                return
                    _proxyFactory.CreateProxy<ILegalVerificationActionService>()
                        .Call(x => x.AddUpdateLegalVerificationActionOptionDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateLegalVerificationActionOptionLocalizationDownload(
            Tuple<string, string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return
                    _proxyFactory.CreateProxy<ILegalVerificationActionService>()
                        .Call(x => x.AddUpdateLegalVerificationActionOptionLocalizationDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteLegalVerificationActionLocalization(string name, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Nothing is returned; a failure surfaces only as an exception from the proxy
                // call, after which the finally block still closes the session.
                _proxyFactory.CreateProxy<ILegalVerificationActionService>()
                    .Call(x => x.DeleteLegalVerificationActionLocalization(name, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteLegalVerificationActionOptionLocalization(string name, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                _proxyFactory.CreateProxy<ILegalVerificationActionService>()
                    .Call(x => x.DeleteLegalVerificationActionOptionLocalization(name, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<ILegalVerificationActionOption> GetAllLegalVerificationActionOptions(
            string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<ILegalVerificationActionService>()
                    .Call(x => x.GetAllLegalVerificationActionOptions(threeLetterLanguageCode))
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<ILegalVerificationActionOption> GetLegalVerificationActionOptions(
            Identifier<ILegalVerificationAction> id, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Options are fetched for one action, identified by its retyped identifier, and
                // translated item by item into a list while the session is open.
                return _proxyFactory.CreateProxy<ILegalVerificationActionService>()
                    .Call(x => x.GetLegalVerificationActionOptions(id.ToType<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ILegalVerificationAction>(), threeLetterLanguageCode))
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
