/*
 * Maps IProxyFactory to ServiceProxyFactory in whichever container is passed to Register.
 */
namespace VALTEMEX.Service.Proxy.Registry
{
    using VALTEMEX.Core;

    public class ServiceProxyRegistry : IRegistry
    {
        public void Register(IContainer container)
        {
            container.Register<IProxyFactory, ServiceProxyFactory>(false);
        }
    }
}
