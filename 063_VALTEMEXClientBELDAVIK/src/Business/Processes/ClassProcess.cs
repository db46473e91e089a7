/*
 * Reads class definitions from the class service and translates each one to a business entity.
 * GetAllClasses always calls the service inside an open/close session pair. GetClassByName checks
 * the shared cache by name first, and only on a miss opens a session, calls the service and adds
 * the result to the cache.
 */
#region

using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;

#endregion

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ClassProcess : IClassProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;
        private readonly ICache _cache;

        public ClassProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess, ICache cache)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
            _cache = cache;
        }

        public IList<IClass> GetAllClasses()
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToList runs inside the try, so every entity is translated before CloseSession
                // runs in the finally block.
                return _proxyFactory.CreateProxy<IClassService>().Call(x => x.GetAllClasses()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IClass GetClassByName(string name)
        {
            var proxy = _proxyFactory.CreateProxy<IClassService>();
            var dsClass = _cache.GetCachedItem<IClass>(name);
            // A null from the cache counts as a miss; the proxy created above is used only on this
            // path, and a cache hit opens no session.
            if (dsClass == null)
            {
                try
                {
                    _sessionProcess.OpenSession();
                    dsClass = proxy.Call(x => x.GetClassByName(name)).ToBusinessEntity();
                    // The fetched class is cached before the session closes, and the finally block
                    // closes it even if the call or the caching throws.
                    _cache.AddItemToCache(dsClass);
                }
                finally
                {
                    _sessionProcess.CloseSession();
                }
            }

            return dsClass;
        }

    }
}
