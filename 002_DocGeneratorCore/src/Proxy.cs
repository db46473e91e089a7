/*
 * Sets up the dependency container once per process and shares it through one IProxy. The
 * constructor registers four registries and then resolves the proxy factory. Every Register and
 * Get call forwards to Container.Current.
 */
using System;
using DocGenerator.Core.Common;
using DocGenerator.Core.Service;
using VALTEMEX.Core;
using VALTEMEX.Core.Registry;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Service.Proxy.Registry;

namespace DocGenerator.Core
{
    public class Proxy : IProxy
    {
        protected static IProxy _current;

        protected Proxy()
        {
            Container.Current.Register<VALTEMEX.Core.Registry.CoreRegistry>();
            Container.Current.Register<ServiceProxyRegistry>();
            Container.Current.Register<DocGenerator.Core.Common.CoreRegistry>();
            Container.Current.Register<DocGenerator.Core.Service.ServiceRegistry>();
            Factory = Container.Current.Resolve<IProxyFactory>();
        }

        public IProxyFactory Factory { get; }
        void IProxy.Register<T>()
        {
            Container.Current.Register<T>();
        }
        T IProxy.Get<T>()
        {
            return Container.Current.Resolve<T>();
        }
        object IProxy.Get(Type t)
        {
            return Container.Current.Resolve(t);
        }
        /// <summary>
        /// Initialized once, when the type is first used. The null-coalescing assignment also
        /// stores the instance in _current, so both refer to the same Proxy.
        /// </summary>
        public static IProxy Current { get; } = _current ?? (_current = new Proxy());
    }
}
