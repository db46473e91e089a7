using System;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

namespace DocGenerator.Core
{
    /// <summary>
    /// Entry point to the shared container: registries go in, services and proxies come out.
    /// </summary>
    public interface IProxy
    {
        IProxyFactory Factory { get; }

        void Register<T>() where T : IRegistry;

        T Get<T>();

        object Get(Type t);
    }
}
