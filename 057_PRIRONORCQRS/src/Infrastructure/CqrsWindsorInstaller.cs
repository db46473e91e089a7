/*
 * Registers the command pipeline, the event pipeline and the inline executor with a Castle Windsor
 * container. The factory interfaces get no implementation class: AsFactory makes Windsor generate
 * them, which needs the typed factory facility added to the container.
 */
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.CQRS.Commands;
using PRIRONOR.CQRS.Events;
using PRIRONOR.CQRS.InlineCmd;

namespace PRIRONOR.CQRS.Infrastructure
{
    public class CqrsWindsorInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                Component.For<IDomainCommandSemanticValidatorsFactory>().AsFactory(),
                Component.For<IDomainCommandHandlerFactory>().AsFactory(),
                Component.For<IDomainCommandDispatcher>().ImplementedBy<DomainCommandDispatcher>()
                );

            container.Register(
                Component.For<IDomainEventHandlerFactory>().AsFactory(),
                Component.For<IDomainEventDispatcher>().ImplementedBy<DomainEventDispatcher>(),
                Component.For<IDomainEventPublisherFactory>().AsFactory()
                );

            container.Register(
                Component.For(typeof(IDomainEventCallbackHandler<>), typeof(IDomainEventHandler<>))
                    .ImplementedBy(typeof(DomainEventCallbackHandler<>)).LifestyleSingleton(),
                Component.For<IDomainEventCallbackHandlerFactory>().AsFactory(),
                Component.For<IInlineLocalCommandExecutor>().ImplementedBy<InlineCommandExecutor>().LifestyleSingleton()
                );            
        }
    }
}
