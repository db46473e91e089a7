/*
 * Reads units of measure from a remote service and translates them into business entities. The
 * full list is always fetched from the service inside a session that is opened first and closed in
 * finally. A lookup by name checks a shared cache first, calls the service only when nothing is
 * cached, and stores what it receives.
 */
#region Bussines Contracts
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
#endregion
#region Service Contracts
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
#endregion
#region Business Translation
using VALTEMEX.Client.BELDAVIK.Business.Translations;
#endregion
#region Proxy
using VALTEMEX.Service.Proxy;
#endregion
#region System
using System.Linq;
using System.Collections.Generic;
using VALTEMEX.Business.Core;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// UnitOfMeasureProcess
    /// </summary>
    internal class UnitOfMeasureProcess : IUnitOfMeasureProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;
        private readonly ICache _cache;

        public UnitOfMeasureProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess, ICache cache)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
            _cache = cache;
        }

        public IList<IUnitOfMeasure> GetAllUnitOfMeasures()
        {
            try
            {
                _sessionProcess.OpenSession();
                // The list is not cached: each call opens a session, reaches the service, and
                // translates every returned item into a new list.
                return _proxyFactory.CreateProxy<IUnitOfMeasureService>().Call(x => x.GetAllUnitOfMeasures()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }


        public IUnitOfMeasure GetUnitOfMeasureByName(string name)
        {
            // The proxy is created before the cache check, so it is created even when a cached
            // unit is returned.
            IProxy<IUnitOfMeasureService> proxy = _proxyFactory.CreateProxy<IUnitOfMeasureService>();
            IUnitOfMeasure result = _cache.GetCachedItem<IUnitOfMeasure>(name);
            if (result == null)
            {
                try
                {
                    _sessionProcess.OpenSession();
                    result = proxy.Call(x => x.GetUnitOfMeasureByName(name)).ToBusinessEntity();
                    // The translated unit is stored in the cache. The session below is closed even
                    // if the call, the translation or the caching throws.
                    _cache.AddItemToCache<IUnitOfMeasure>(result);
                }
                finally
                {
                    _sessionProcess.CloseSession();
                }
            }
            return result;
        }
    }
}
