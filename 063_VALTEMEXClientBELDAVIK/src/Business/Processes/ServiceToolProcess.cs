/*
 * Reads and updates service tool records through a remote service proxy, and keeps a cache keyed
 * by tool name in step with those changes. A lookup by name checks the cache first. Only on a miss
 * does it open a session, call the service and add the translated result to the cache. Status
 * changes remove the cached entry before calling the service, so the next lookup fetches fresh
 * data.
 */
#region Bussines Contracts
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
#endregion
#region Business Entities
using VALTEMEX.Client.BELDAVIK.Business.Entities;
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
#region Business Core
using VALTEMEX.Business.Core;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// ServiceToolProcess
    /// </summary>
    internal class ServiceToolProcess : IServiceToolProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;
        private readonly ICache _cache;

        public ServiceToolProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess, ICache cache)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
            _cache = cache;
        }

        /// <summary>
        /// Returns a new ServiceTool instance without any service call or cache access.
        /// </summary>
        public IServiceTool InitializeActivityLog()
        {
            return new ServiceTool();
        }

        public void SetServiceToolReady(string serviceToolName)
        {
            // Invalidation happens first, so a later GetServiceToolByName cannot return the status
            // that was cached before this change.
            _cache.InvalidateCacheItem<IServiceTool>(serviceToolName);
            _proxyFactory.CreateProxy<IServiceToolService>().Call(x => x.SetServiceToolReady(serviceToolName));
        }

        public void SetServiceToolNotReadyMessage(string serviceToolName, string message)
        {
            _cache.InvalidateCacheItem<IServiceTool>(serviceToolName);
            _proxyFactory.CreateProxy<IServiceToolService>().Call(x => x.SetServiceToolNotReadyMessage(serviceToolName, message));
        }

        public IServiceTool GetServiceToolByName(string serviceToolName)
        {
            IProxy<IServiceToolService> proxy = _proxyFactory.CreateProxy<IServiceToolService>();
            // A null result means a cache miss; a cached tool is returned without opening a
            // session.
            IServiceTool result = _cache.GetCachedItem<IServiceTool>(serviceToolName);
            if (result == null)
            {
                try
                {
                    _sessionProcess.OpenSession();
                    result = proxy.Call(x => x.GetServiceToolByName(serviceToolName)).ToBusinessEntity();
                    _cache.AddItemToCache<IServiceTool>(result);
                }
                finally
                {
                    // Runs even when the service call, translation or caching throws, so the
                    // session opened above is always closed.
                    _sessionProcess.CloseSession();
                }
            }
            return result;
        }       
    }
}
