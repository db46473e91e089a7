/*
 * Runs each client registry against a recorder to list every interface it binds, then asks the
 * real container, filled by ClientContainer, to resolve each one. A second pass looks for
 * data-layer service interfaces that have a concrete class but were never bound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Registry;
using VALTEMEX.Client.BELDAVIK.Data.Registry;
using VALTEMEX.Core;
using VALTEMEX.Core.Registry;
using VALTEMEX.Data.Core.Registry;
using VALTEMEX.Service.Proxy.Registry;
using Xunit;

namespace ClientData.Tests
{
    /// <summary>
    /// Notes the interface of every binding a registry makes, without binding anything.
    /// </summary>
    internal class BindingRecorder : IContainer
    {
        /// <summary>
        /// Duplicates are kept; the test removes them with Distinct.
        /// </summary>
        public readonly List<Type> Interfaces = new List<Type>();

        /// <summary>
        /// Answers every resolve with nothing, so a registry that resolves while it registers sees
        /// no bindings.
        /// </summary>
        public bool CanResolve(Type parameterType) => false;
        public bool CanResolve<T>() => false;
        public object Resolve(Type parameterType) => null;
        public T Resolve<T>() => default(T);
        public void Register(Type interfaceType, Type implementationType, bool isSingleton = false) => Interfaces.Add(interfaceType);
        public void Register<TInterface, TImplementation>(bool isSingleton = false) where TImplementation : TInterface => Interfaces.Add(typeof(TInterface));
        public void Register<TInterface>(Func<TInterface> func, bool isSingleton) where TInterface : class => Interfaces.Add(typeof(TInterface));
        /// <summary>
        /// A nested registry registers into this recorder as well, so its bindings end up in the
        /// same list.
        /// </summary>
        public void Register<T>() where T : IRegistry => Activator.CreateInstance<T>().Register(this);
        public void RegisterInstance<TInterface>(TInterface implementation) where TInterface : class => Interfaces.Add(typeof(TInterface));
    }

    /// <summary>
    /// Shares the "container" collection so it never runs alongside the other test that fills
    /// Container.Current.
    /// </summary>
    [Collection("container")]
    public class RegistryWiringTests
    {
        [Fact]
        public void Every_interface_the_client_registries_bind_resolves_to_a_class()
        {
            // The registries 014's IocContainer registers, in its order (the business registry
            // is 022's BeldavikBusinessRegistry, which holds every binding of DsmBusinessRegistry).
            ClientContainer.RegisterAll();

            var recorder = new BindingRecorder();
            recorder.Register<CoreRegistry>();
            recorder.Register<DataCoreRegistry>();
            recorder.Register<ServiceProxyRegistry>();
            recorder.Register<BeldavikBusinessRegistry>();
            // Recording this registry too makes the check cover its interfaces, even though
            // ClientContainer does not register it itself.
            recorder.Register<DsmBusinessRegistry>();
            recorder.Register<DsmDataRegistry>();
            recorder.Register<BELDAVIK.Utilities.Registry.UtilitiesRegistry>();
            // A lower bound guards against a run that records almost nothing and passes vacuously.
            Assert.True(recorder.Interfaces.Count > 400);

            // An interface fails when it resolves to null, to an object that does not implement
            // it, or to something that is not a class.
            var unresolved = recorder.Interfaces.Distinct()
                .Where(i => !(Container.Current.Resolve(i) is object o && i.IsInstanceOfType(o) && o.GetType().IsClass))
                .Select(i => i.FullName)
                .ToList();

            // The message lists every failing interface by full name, one per line.
            Assert.True(unresolved.Count == 0, string.Join("\n", unresolved));

            // Business processes reach every data service through the container, so each service
            // the data layer implements has to be bound.
            var services = typeof(DsmDataRegistry).Assembly.GetTypes()
                .Where(t => t.IsInterface && t.Namespace == "VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities")
                .Where(i => i.Assembly.GetTypes().Any(t => t.IsClass && !t.IsAbstract && i.IsAssignableFrom(t)))
                .Where(i => !recorder.Interfaces.Contains(i))
                .Select(i => i.Name)
                .ToList();

            // For example, an interface in the Capabilities namespace that has a concrete class in
            // the same assembly but was never registered would appear here.
            Assert.True(services.Count == 0, string.Join("\n", services));
        }
    }
}
