/*
 * Provides speed time units of measure through an ISpeedTimeUnitOfMeasureService proxy. The full
 * list is always fetched from the service inside a session. A lookup by name is served from the
 * injected cache when possible, and otherwise is fetched, translated and added to the cache.
 */
#region

using System.Linq;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;

#endregion

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    public class SpeedTimeUnitOfMeasureProcess : ISpeedTimeUnitOfMeasureProcess
    {
        private readonly VALTEMEX.Service.Proxy.IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;
        private readonly ICache _cache;

        public SpeedTimeUnitOfMeasureProcess(VALTEMEX.Service.Proxy.IProxyFactory proxyFactory,
            IExtendedSessionProcess sessionProcess, ICache cache)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
            _cache = cache;
        }

        public System.Collections.Generic.IList<
            VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISpeedTimeUnitOfMeasure>
            GetAllSpeedTimeUnitOfMeasures()
        {
            try
            {
                _sessionProcess.OpenSession();
                // The list is built with ToList before the finally block closes the session, so no
                // translation happens after it closes.
                return
                    _proxyFactory.CreateProxy
                        <VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities.ISpeedTimeUnitOfMeasureService>().Call(
                            x => x.GetAllSpeedTimeUnitOfMeasures()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISpeedTimeUnitOfMeasure GetSpeedTimeUnitOfMeasureByName(string uom)
        {
            // The proxy is created up front even though a cache hit never uses it.
            var proxy =
                _proxyFactory
                    .CreateProxy<VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities.ISpeedTimeUnitOfMeasureService>();
            var result =
                _cache
                    .GetCachedItem
                    <VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISpeedTimeUnitOfMeasure>(uom);
            // Only a cache miss (null) opens a session; if the service call or translation throws,
            // finally still closes it and nothing is added to the cache.
            if (result == null)
            {
                try
                {
                    _sessionProcess.OpenSession();
                    result =
                        proxy.Call<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ISpeedTimeUnitOfMeasure>((x) =>
                            x.GetSpeedTimeUnitOfMeasureByName(uom)).ToBusinessEntity();
                    _cache.AddItemToCache(result);
                }
                finally
                {
                    _sessionProcess.CloseSession();
                }
            }
            // Returns either the cached instance or the newly fetched one that was just added to
            // the cache.
            return result;
        }
    }
}
