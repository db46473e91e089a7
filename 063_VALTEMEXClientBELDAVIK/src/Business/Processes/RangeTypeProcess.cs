/*
 * Reads range types through IRangeTypeService and translates them into business entities. The full
 * list always goes to the service inside a session, while the by-name lookup is served from the
 * shared cache when possible and fills it on a miss. A third method maps an instrument type code
 * and a range count onto one fixed range type name. It resolves that name through the cached
 * by-name lookup.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;
using System.Collections.Generic;
using System.Linq;
using data = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using Bus = VALTEMEX.Client.BELDAVIK.Business;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class RangeTypeProcess : Bus.Contracts.Processes.IRangeTypeProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly Bus.Contracts.Processes.IExtendedSessionProcess _sessionProcess;
        private readonly ICache _cache;

        public RangeTypeProcess(IProxyFactory proxyFactory, Bus.Contracts.Processes.IExtendedSessionProcess sessionProcess, ICache cache)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
            _cache = cache;
        }

        public IList<IRangeType> GetAllRangeTypes()
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToList materialises the translated list inside the try block, before
                // CloseSession runs.
                return _proxyFactory.CreateProxy<IRangeTypeService>()
                    .Call(x => x.GetAllRangeTypes())
                        .Select(x => Bus.Translations.RangeTypeTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IRangeType GetRangeTypeByName(string name)
        {
            // Created ahead of the cache check, so a proxy is built even when the cache answers.
            IProxy<IRangeTypeService> proxy = _proxyFactory.CreateProxy<IRangeTypeService>();

            var cachedItem = _cache.GetCachedItem<IRangeType>(name);
            // Only a null cache result leads to a session and a service call. The item fetched
            // then is cached for later calls.
            if(cachedItem == null)
            {
                try
                {
                    _sessionProcess.OpenSession();
                    cachedItem = Bus.Translations.RangeTypeTranslations.ToBusinessEntity(proxy.Call(x => x.GetRangeTypeByName(name)));
                    _cache.AddItemToCache(cachedItem);
                }
                finally
                {
                    _sessionProcess.CloseSession();
                }
            }

            return cachedItem;
        }

        /// <summary>
        /// The range count is checked before the instrument, so ranges == 4 returns "4 ranges (4)"
        /// for any instrument without reading instrument.Code. Otherwise "SR" gives the
        /// single-range type whatever the count. "MR" and "MI" pick a type only for 2 or 3 ranges:
        /// MI with 2 gives "Delta Range (2)" and MR with 3 gives "Multi-Range - 3 ranges (3)". Each
        /// lookup goes through GetRangeTypeByName and so uses the cache.
        /// </summary>
        public IRangeType GetRangeTypeByInstrumentType(IInstrumentType instrument, int ranges)
        {
            IRangeType rangeType = null;

            // If four ranges, return immediately.
            if (ranges == 4)
            {
                rangeType = GetRangeTypeByName("4 ranges (4)");
                return rangeType;
            }

            // If not four ranges, test instrument types.
            switch (instrument.Code)
            {
                // The range count is not consulted for single-range instruments.
                case "SR":
                    rangeType = GetRangeTypeByName("Single Range (1)");
                    break;
                case "MR":
                    // Counts other than 2 or 3 leave rangeType null for MR.
                    if (ranges == 2)
                        rangeType = GetRangeTypeByName("Dual Range (2)");
                    else if (ranges == 3)
                        rangeType = GetRangeTypeByName("Multi-Range - 3 ranges (3)");
                    break;
                case "MI":
                    // As with MR, counts other than 2 or 3 leave rangeType null.
                    if (ranges == 2)
                        rangeType = GetRangeTypeByName("Delta Range (2)");
                    else if (ranges == 3)
                        rangeType = GetRangeTypeByName("Multi-Interval - 3 ranges (3)");
                    break;
            }

            // This is null for unknown codes, for MR or MI with an unsupported count, and whenever
            // the name lookup itself returns nothing.
            return rangeType;
        }

    }
}
