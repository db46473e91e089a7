namespace VALTEMEX.Service.Proxy
{
    /// <summary>
    /// Creates proxies that reach a service resolved from the container, or a given instance.
    /// </summary>
    public interface IProxyFactory
    {
        IProxy<T> CreateProxy<T>();

        IProxy<T> CreateProxy<T>(T proxyInstance);
    }
}
