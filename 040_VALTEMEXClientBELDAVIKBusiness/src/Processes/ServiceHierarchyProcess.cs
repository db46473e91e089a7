/*
 * Reads, adds or updates, and deletes service hierarchy records and their per-language
 * localizations by handing each request to an IServiceHierarchyService proxy. Every public method
 * uses the same bracket: open a session on the shared session process, create a fresh proxy, make
 * one call, and close the session in a finally block so it is closed even when the call or
 * translation throws. Query results are turned from data-contract entities into business entities
 * through the ToBusinessEntity translation extensions. Add/update and delete calls pass their
 * arguments and long results straight through.
 */
#region

using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

#endregion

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

        /// <summary>
        /// The Select is lazy, so ToList forces every item to be fetched and translated inside the
        /// try; without it the finally would close the session before the caller enumerated the
        /// result.
        /// </summary>
        public IList<IServiceHierarchy> GetAllServiceHierarchys(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IServiceHierarchyService>().Call(x => x.GetAllServiceHierarchys(
                    threeLetterLanguageCode)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The service takes a data-contract identifier, so the business id is retyped with ToType
        /// before the call, and the single result is translated back to a business entity on the
        /// way out.
        /// </summary>
        public IServiceHierarchy GetServiceHierarchy(Identifier<IServiceHierarchy> id, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IServiceHierarchyService>().Call(x => x.GetServiceHierarchy(
                    id.ToType<Data.Contracts.Entities.IServiceHierarchy>(), threeLetterLanguageCode))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The five-string tuple is forwarded unchanged and the service's long result is returned
        /// as is, with no translation on either side.
        /// </summary>
        public long AddUpdateServiceHierarchyDownload(System.Tuple<string, string, string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IServiceHierarchyService>().Call(x =>
                    x.AddUpdateServiceHierarchyDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateServiceHierarchyLocalizationDownload(System.Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IServiceHierarchyService>().Call(x =>
                    x.AddUpdateServiceHierarchyLocalizationDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IServiceHierarchy GetServiceHierarchyBySapId(string sapid, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IServiceHierarchyService>().Call(x => x.GetServiceHierarchyBySapId(
                    sapid, threeLetterLanguageCode))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Deletion is keyed by the SAP id string rather than by an Identifier, matching the lookup
        /// in GetServiceHierarchyBySapId.
        /// </summary>
        public void DeleteServiceHierarchy(string sapid)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<IServiceHierarchyService>().Call(x => x.DeleteServiceHierarchy(sapid));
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
                _proxyFactory.CreateProxy<IServiceHierarchyService>().Call(x =>
                    x.DeleteServiceHierarchyLocalization(sapid, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
