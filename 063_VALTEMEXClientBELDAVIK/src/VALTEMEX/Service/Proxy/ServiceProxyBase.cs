using System;
using VALTEMEX.Core;

namespace VALTEMEX.Service.Proxy
{
    public class ServiceProxyBase<T> : IProxy<T>
    {
        protected IProxyFactory ProxyFactory;
        private DynamicProxy<T> _proxy;

        public ServiceProxyBase()
        {
            // No instance is held, so every Invoke resolves a new one from the container.
            ProxyFactory = Container.Current.Resolve<IProxyFactory>();
        }

        public ServiceProxyBase(T proxyInstance)
        {
            ProxyFactory = Container.Current.Resolve<IProxyFactory>();
            _proxy = new DynamicProxy<T>(proxyInstance);
        }

        public TR Invoke<TR>(Func<T, TR> action)
        {
            // A supplied instance is reused; otherwise each call resolves the service again.
            return _proxy != null ? _proxy.Invoke(action) : GetProxyInstance().Invoke(action);
        }

        public void Invoke(Action<T> action)
        {
            if (_proxy != null)
                _proxy.Invoke(action);

            else
                GetProxyInstance().Invoke(action);
        }

        /// <summary>
        /// A new DynamicProxy resolves T from the container on each call.
        /// </summary>
        private DynamicProxy<T> GetProxyInstance()
        {
            return new DynamicProxy<T>();
        }
    }
}
