using System;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Service.Proxy.Registry;

namespace DSMUtilities
{
    /// <summary>
    /// Entry point to the shared VALTEMEX container for the DSM parts: registries are registered into
    /// Container.Current, services are resolved from it, and Factory hands out the proxies through which
    /// the business processes are called.
    /// </summary>
    public class Proxy
    {
        private static readonly Lazy<Proxy> _current = new Lazy<Proxy>(() => new Proxy());

        protected Proxy()
        {
            // The proxy factory's own registry comes first, so Factory works even before the host has
            // registered the rest of its registries.
            Container.Current.Register<ServiceProxyRegistry>();
            Factory = Container.Current.Resolve<IProxyFactory>();
        }

        /// <summary>
        /// Created once, on first use.
        /// </summary>
        public static Proxy Current => _current.Value;

        public IProxyFactory Factory { get; }

        public void Register<T>() where T : IRegistry
        {
            Container.Current.Register<T>();
        }

        public T Get<T>()
        {
            return Container.Current.Resolve<T>();
        }

        public object Get(Type t)
        {
            return Container.Current.Resolve(t);
        }
    }
}
