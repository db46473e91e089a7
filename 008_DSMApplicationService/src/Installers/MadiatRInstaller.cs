/*
 * Registers every MediatR request and notification handler found in this assembly, the mediator
 * itself, and the ServiceFactory delegate the mediator uses to get handlers from the Windsor
 * kernel.
 */
namespace DSMApplication.Service.Installers
{
    using Castle.MicroKernel.Registration;
    using Castle.MicroKernel.SubSystems.Configuration;
    using Castle.Windsor;
    using MediatR;
    using PRIRONOR.CastleWindsor.Extensions;

    /// <summary>
    /// The MediatR Installer
    /// </summary>
    public class MadiatRInstaller : SafeWindsorInstaller
    {
        /// <summary>
        /// Installs the specified container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="store">The store.</param>
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            // Handlers are transient, so each resolution creates a new handler instance.
            // ServiceFactory and IMediator are singletons that share the one kernel. For a type
            // that is not IEnumerable<>, the factory calls kernel.Resolve, which fails when
            // nothing is registered for that type, whereas ResolveAll returns an empty set.
            container
                .Register(
                    Classes
                        .FromThisAssembly()
                        .BasedOn(typeof(IRequestHandler<>))
                        .WithServiceAllInterfaces()
                        .LifestyleTransient(),
                    Classes
                        .FromThisAssembly()
                        .BasedOn(typeof(IRequestHandler<,>))
                        .WithServiceAllInterfaces()
                        .LifestyleTransient(),
                    Classes
                        .FromThisAssembly()
                        .BasedOn(typeof(INotificationHandler<>))
                        .WithServiceBase()
                        .LifestyleTransient(),
                    // The mediator finds handlers through the container; a request for all
                    // handlers of a kind (IEnumerable<>) is answered with every registered one.
                    Component
                        .For<ServiceFactory>()
                        .UsingFactoryMethod<ServiceFactory>(kernel => serviceType =>
                            serviceType.IsGenericType && serviceType.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IEnumerable<>)
                                ? kernel.ResolveAll(serviceType.GetGenericArguments()[0])
                                : kernel.Resolve(serviceType))
                        .LifestyleSingleton(),
                    Component
                        .For<IMediator>()
                        .ImplementedBy<Mediator>()
                        .LifestyleSingleton());
        }
    }
}
