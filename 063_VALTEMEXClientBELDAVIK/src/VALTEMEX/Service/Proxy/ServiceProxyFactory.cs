/*
 * Returns a ServiceProxy that either resolves the service on each call or wraps the supplied
 * instance.
 */
namespace VALTEMEX.Service.Proxy
{
    public class ServiceProxyFactory : IProxyFactory
    {
        public IProxy<T> CreateProxy<T>()
        {
            return new ServiceProxy<T>();
        }

        public IProxy<T> CreateProxy<T>(T proxyInstance)
        {
            return new ServiceProxy<T>(proxyInstance);
        }
    }
}
