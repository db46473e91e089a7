/*
 * Provides speed length units of measure from an ISpeedLengthUnitOfMeasureService proxy, either as
 * a full list or as a single unit looked up by name. The full list is fetched and translated
 * within an open session on every call. The by-name lookup first checks the injected cache, and
 * only on a miss opens a session, calls the service and stores the translated result in the cache.
 */
#region

using System.Linq;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;

#endregion

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    public class SpeedLengthUnitOfMeasureProcess : ISpeedLengthUnitOfMeasureProcess
    {
        private readonly VALTEMEX.Service.Proxy.IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;
        private readonly ICache _cache;

        public SpeedLengthUnitOfMeasureProcess(VALTEMEX.Service.Proxy.IProxyFactory proxyFactory,
            IExtendedSessionProcess sessionProcess, ICache cache)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
            _cache = cache;
        }

        public System.Collections.Generic.IList<
            VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISpeedLengthUnitOfMeasure>
            GetAllSpeedLengthUnitOfMeasures()
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToList forces the lazy translation to run while the session is still open.
                return
                    _proxyFactory.CreateProxy
                        <VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities.ISpeedLengthUnitOfMeasureService>().Call(
                            x => x.GetAllSpeedLengthUnitOfMeasures()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The proxy is created before the cache check, so it is built on every call even when the
        /// cache answers; the session is opened only for a miss.
        /// </summary>
        public
            VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISpeedLengthUnitOfMeasure
            GetSpeedLengthUnitOfMeasureByName(string uom)
        {
            var proxy =
                _proxyFactory
                    .CreateProxy<VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities.ISpeedLengthUnitOfMeasureService>();
            var result =
                _cache
                    .GetCachedItem
                    <VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISpeedLengthUnitOfMeasure>(uom);
            // A null from the cache is treated as a miss and leads to the service call.
            if (result == null)
            {
                try
                {
                    _sessionProcess.OpenSession();
                    result =
                        proxy.Call<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ISpeedLengthUnitOfMeasure>((x) =>
                            x.GetSpeedLengthUnitOfMeasureByName(uom)).ToBusinessEntity();
                    _cache.AddItemToCache(result);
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
