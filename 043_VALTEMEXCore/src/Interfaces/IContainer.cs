using System;

namespace VALTEMEX.Core
{
    /// <summary>
    /// The suite's own container: resolves services and takes registrations, singly or through an IRegistry.
    /// </summary>
    public interface IContainer
    {
        bool CanResolve(Type parameterType);
        bool CanResolve<T>();
        object Resolve(Type parameterType);
        T Resolve<T>();
        void Register(Type interfaceType, Type implementationType, bool isSingleton = false);
        void Register<TInterface, TImplementation>(bool isSingleton = false) where TImplementation : TInterface;
        void Register<TInterface>(Func<TInterface> func, bool isSingleton) where TInterface : class;
        void Register<T>() where T : IRegistry;
        void RegisterInstance<TInterface>(TInterface implementation) where TInterface : class;
    }
}
