/*
 * Wraps a remote service for service bundles. Each public method opens a session, creates a fresh
 * IServiceBundleService proxy, makes one call and closes the session in a finally block.
 * OpenSession sits inside the try, so CloseSession runs even when opening the session, the call or
 * the translation throws. Results come back as data-contract entities and are translated with
 * ToBusinessEntity. A return expression is fully evaluated before finally runs, so that
 * translation happens while the session is still open.
 */
using System.Collections.Generic;
using System.Linq;

using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;
using System;
using VALTEMEX.Core;


namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ServiceBundleProcess : IServiceBundleProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public ServiceBundleProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess; 
        }

        public IList<IServiceBundle> GetAllServiceBundles(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // ToList pushes every element through ToBusinessEntity here, inside the try, so
                // the whole list is translated before CloseSession runs. An empty result from the
                // service gives an empty list.
                return _proxyFactory
                    .CreateProxy<IServiceBundleService>()
                    .Call(x => x.GetAllServiceBundles(threeLetterLanguageCode))
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IServiceBundle GetServiceBundle(Identifier<IServiceBundle> id, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The business identifier is retyped to the data-contract IServiceBundle
                // identifier that the service expects. The single result is then translated back
                // into a business entity.
                return _proxyFactory
                    .CreateProxy<IServiceBundleService>()
                    .Call(x => x.GetServiceBundle(id.ToType<Data.Contracts.Entities.IServiceBundle>(), threeLetterLanguageCode))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateServiceBundleDownload(string code)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The long returned by the service is handed back unchanged, with no translation.
                return _proxyFactory
                    .CreateProxy<IServiceBundleService>()
                    .Call(x => x.AddUpdateServiceBundleDownload(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateServiceBundleLocalizationDownload(Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The tuple of three strings goes to the service as it is, with no checking or
                // reshaping here.
                return _proxyFactory
                    .CreateProxy<IServiceBundleService>()
                    .Call(x => x.AddUpdateServiceBundleLocalizationDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IServiceBundle GetServiceBundleByCode(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory
                    .CreateProxy<IServiceBundleService>()
                    .Call(x => x.GetServiceBundleByCode(code, threeLetterLanguageCode))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Deletes by code and returns nothing. Any failure from the service reaches the caller
        /// after the session has been closed.
        /// </summary>
        public void DeleteServiceBundle(string code)
        {
            try
            {
                _sessionProcess.OpenSession();

                _proxyFactory
                    .CreateProxy<IServiceBundleService>()
                    .Call(x => x.DeleteServiceBundle(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteServiceBundleLocalization(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                _proxyFactory
                    .CreateProxy<IServiceBundleService>()
                    .Call(x => x.DeleteServiceBundleLocalization(code, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
