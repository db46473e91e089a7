/*
 * Looks up platter shapes through IPlatterShapeService and translates the results into business
 * entities. The full list is fetched from the service inside a session on every call. The by-name
 * lookup checks the shared cache first and only opens a session and calls the service on a miss.
 * The translated result is then added to the cache.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;
using System.Collections.Generic;
using System.Linq;
using data = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using Bus = VALTEMEX.Client.BELDAVIK.Business;
using BusT = VALTEMEX.Client.BELDAVIK.Business.Translations;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class PlatterShapeProcess : Bus.Contracts.Processes.IPlatterShapeProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly Bus.Contracts.Processes.IExtendedSessionProcess _sessionProcess;
        /// <summary>
        /// Shared cache: it is read with the shape name as key but written with the item alone.
        /// </summary>
        private readonly ICache _cache;

        public PlatterShapeProcess(IProxyFactory proxyFactory, Business.Contracts.Processes.IExtendedSessionProcess sessionProcess, ICache cache)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
            _cache = cache;
        }

        public IPlatterShape InitializePlatterShape()
        {
            return new Bus.Entities.PlatterShape();
        }

        public IList<IPlatterShape> GetAllPlatterShapes()
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToList translates every shape before the finally block closes the session.
                return _proxyFactory.CreateProxy<IPlatterShapeService>()
                    .Call(x => x.GetAllPlatterShapes())
                        .Select(x => BusT.PlatterShapeTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IPlatterShape GetPlatterShapeByName(string platterShapeName)
        {
            // The proxy is created before the cache check, so it is also built on a cache hit,
            // when it goes unused.
            IProxy<IPlatterShapeService> proxy = _proxyFactory.CreateProxy<IPlatterShapeService>();

            var cachedItem = _cache.GetCachedItem<IPlatterShape>(platterShapeName);
            // A null from the cache is treated as a miss. Only then are a session and a service
            // call spent.
            if (cachedItem == null)
            {
                try
                {
                    _sessionProcess.OpenSession();
                    cachedItem = BusT.PlatterShapeTranslations.ToBusinessEntity(proxy.Call(x => x.GetPlatterShapeByName(platterShapeName)));
                    // The translated entity is cached as returned, so the next lookup can be
                    // served from the cache without a session.
                    _cache.AddItemToCache(cachedItem);
                }
                finally
                {
                    _sessionProcess.CloseSession();
                }
            }

            return cachedItem;
        }
    }
}
