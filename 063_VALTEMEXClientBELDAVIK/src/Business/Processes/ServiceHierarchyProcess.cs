/*
 * Reads, writes and deletes service hierarchies and their localizations through
 * IServiceHierarchyService. Every method puts exactly one proxy call between OpenSession and a
 * CloseSession in a finally block, so the session is closed whether the call succeeds or throws.
 * Reads pass a three-letter language code through and translate results to business entities
 * before the session closes. The download and delete methods forward raw strings and tuples
 * without any translation.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

using System;
using System.Collections.Generic;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ServiceHierarchyProcess : IServiceHierarchyProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;
        public ServiceHierarchyProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }
        public IList<IServiceHierarchy> GetAllServiceHierarchys(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The results are materialized with ToList while the session is open, because
                // Select is deferred and would otherwise translate entries after CloseSession.
                return _proxyFactory
                    .CreateProxy<IServiceHierarchyService>()
                    .Call(x => x.GetAllServiceHierarchys(threeLetterLanguageCode))
                    .Select(x => x.ToBusinessEntity())
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        public IServiceHierarchy GetServiceHierarchy(Identifier<IServiceHierarchy> id, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                // id.ToType() converts the business identifier for the service contract, while the
                // language code is forwarded as given; the result is translated before the finally
                // block runs.
                return _proxyFactory
                    .CreateProxy<IServiceHierarchyService>()
                    .Call(x => x.GetServiceHierarchy(id.ToType(), threeLetterLanguageCode))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The five strings of the tuple are forwarded as one object, with no translation or checks
        /// here, so the service decides what each element means; the long it returns is passed back
        /// unchanged.
        /// </summary>
        public long AddUpdateServiceHierarchyDownload(Tuple<string, string, string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory
                    .CreateProxy<IServiceHierarchyService>()
                    .Call(x => x.AddUpdateServiceHierarchyDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// This uses the same open, call and close sequence as AddUpdateServiceHierarchyDownload,
        /// but with a three-string tuple for the localization record and the service's long
        /// returned as is.
        /// </summary>
        public long AddUpdateServiceHierarchyLocalizationDownload(Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory
                    .CreateProxy<IServiceHierarchyService>()
                    .Call(x => x.AddUpdateServiceHierarchyLocalizationDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        /// <summary>
        /// Looks up by the sapid string instead of by an Identifier, and the result is translated
        /// before the session closes.
        /// </summary>
        public IServiceHierarchy GetServiceHierarchyBySapId(string sapid, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory
                    .CreateProxy<IServiceHierarchyService>()
                    .Call(x => x.GetServiceHierarchyBySapId(sapid, threeLetterLanguageCode))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteServiceHierarchy(string sapid)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The statement-bodied lambda returns nothing, so this call yields no value and
                // the method has nothing to pass back; an exception from the service still
                // propagates after CloseSession runs.
                _proxyFactory
                    .CreateProxy<IServiceHierarchyService>()
                    .Call(x => { x.DeleteServiceHierarchy(sapid); });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteServiceHierarchyLocalization(string sapid, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Both sapid and the language code go to the service as given; nothing is
                // translated or checked here.
                _proxyFactory
                    .CreateProxy<IServiceHierarchyService>()
                    .Call(x => { x.DeleteServiceHierarchyLocalization(sapid, threeLetterLanguageCode); });
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
