/*
 * Concrete proxy offering the base's two modes: resolve the service on each call, or wrap a given
 * instance.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Service.Proxy
{
    public class ServiceProxy<T> : ServiceProxyBase<T>
    {
        public ServiceProxy()
        {
        }

        public ServiceProxy(T proxyInstance) : base(proxyInstance)
        {
        }
    }
}
