/*
 * Registers ServiceProxyFactory as the container's IProxyFactory, which the ServiceProxyBase
 * constructors resolve.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Service.Proxy.Registry
{
    public class ServiceProxyRegistry : IRegistry
    {
        public void Register(IContainer container)
        {
            container.Register<IProxyFactory, ServiceProxyFactory>(false);
        }
    }
}
