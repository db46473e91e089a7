using System;
using System.Diagnostics;
using VALTEMEX.Core;

namespace VALTEMEX.Service.Proxy
{
    /// <summary>
    /// Dynamic Proxy
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class
        DynamicProxy<T>
    {
        /// <summary>
        /// Set once at construction; every call goes to this same instance.
        /// </summary>
        private readonly T _proxy;

        /// <summary>
        /// Constructor
        /// </summary>
        public DynamicProxy()
        {
            // Without an instance given, the service is resolved from the current container at
            // construction.
            _proxy = GetProxyInstance();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="proxyInstance"></param>
        public DynamicProxy(T proxyInstance)
        {
            _proxy = proxyInstance;
        }

        /// <summary>
        /// Invoke method by a function of return type TR
        /// </summary>
        /// <typeparam name="TR"></typeparam>
        /// <param name="action"></param>
        /// <returns></returns>
        [DebuggerStepThrough]
        public TR Invoke<TR>(Func<T, TR> action)
        {
            // The call runs directly on the held instance and any exception passes through
            // unchanged.
            return action.Invoke(_proxy);
        }

        /// <summary>
        /// Invoke method by an action
        /// </summary>
        /// <param name="action"></param>
        [DebuggerStepThrough]
        public void Invoke(Action<T> action)
        {
            action.Invoke(_proxy);
        }

        /// <summary>
        /// Return the service proxy instance
        /// </summary>
        /// <returns></returns>
        private T GetProxyInstance()
        {
            // Needs a registration for T in the current container, or resolution fails.
            return Core.Container.Current.Resolve<T>();
        }
    }
}
