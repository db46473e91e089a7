/*
 * Wraps the remote accounting indicator service for the business layer. Each method creates a
 * fresh proxy from the factory, runs one service operation through Call, and maps returned data
 * entities to business entities with the ToBusinessEntity extensions. The read and add/update
 * methods open a session first and close it in a finally block, so the session is closed whether
 * the call returns or throws. The two delete methods make their service call without opening or
 * closing a session.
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
    internal class AccountingIndicatorProcess : IAccountingIndicatorProcess
    {
        /// <summary>
        /// Supplies a new service proxy for every call; no proxy is kept between calls.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;
        /// <summary>
        /// Brackets service calls; in every method that uses it, each OpenSession is matched by a
        /// CloseSession in a finally block.
        /// </summary>
        private readonly IExtendedSessionProcess _sessionProcess;

        public AccountingIndicatorProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        /// <summary>
        /// ToList runs the whole mapping before the finally block closes the session, so no mapping
        /// is deferred to after CloseSession.
        /// </summary>
        public IList<IAccountingIndicator> GetAllAccountingIndicators(string threeLetterLanguageCode)
        {
            try
            {
                // Opened before the proxy is created so the service call runs inside the session;
                // if OpenSession itself throws, the finally still calls CloseSession.
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IAccountingIndicatorService>().
                    Call(x => x.GetAllAccountingIndicators(threeLetterLanguageCode)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        
        public IAccountingIndicator GetAccountingIndicator(Identifier<IAccountingIndicator> id, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The business identifier is retyped to the data-contract interface with ToType,
                // because the service takes data-layer identifiers.
                return _proxyFactory.CreateProxy<IAccountingIndicatorService>().
                    Call(x => x.GetAccountingIndicator(id.ToType<Data.Contracts.Entities.IAccountingIndicator>(), threeLetterLanguageCode)).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Passes the download string through untouched and returns whatever long the service
        /// produces.
        /// </summary>
        public long AddUpdateAccountingIndicatorDownload(string download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IAccountingIndicatorService>().
                    Call(x => x.AddUpdateAccountingIndicatorDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The three-string tuple is forwarded as is; this layer does not read or check its parts.
        /// </summary>
        public long AddUpdateAccountingIndicatorLocalizationDownload(Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IAccountingIndicatorService>().
                    Call(x => x.AddUpdateAccountingIndicatorLocalizationDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Looks up by code instead of by identifier, in the given three-letter language.
        /// </summary>
        public IAccountingIndicator GetAccountingIndicatorByCode(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IAccountingIndicatorService>().
                    Call(x => x.GetAccountingIndicatorByCode(code, threeLetterLanguageCode)).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Runs outside any session, unlike the read and add/update methods above.
        /// </summary>
        public void DeleteAccountingIndicator(string code)
        {
            _proxyFactory.CreateProxy<IAccountingIndicatorService>().
                Call(x => x.DeleteAccountingIndicator(code));
        }

        /// <summary>
        /// Also runs outside any session; the code and language together select which localization
        /// the service removes.
        /// </summary>
        public void DeleteAccountingIndicatorLocalization(string code, string threeLetterLanguageCode)
        {
            _proxyFactory.CreateProxy<IAccountingIndicatorService>().
                Call(x => x.DeleteAccountingIndicatorLocalization(code, threeLetterLanguageCode));
        }    
    }
}
