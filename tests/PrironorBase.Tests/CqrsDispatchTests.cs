/*
 * Checks that the dispatchers installed by CqrsWindsorInstaller send a command to its one
 * registered handler and an event to every handler registered for its type. The handlers share one
 * Journal and each enqueues a tagged entry, so the test can match and count what ran. The typed
 * factory facility is added before the installer runs, and the handlers are registered after it.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using PRIRONOR.CQRS;
using PRIRONOR.CQRS.Commands;
using PRIRONOR.CQRS.Events;
using PRIRONOR.CQRS.Infrastructure;
using Xunit;

namespace PrironorBase.Tests
{
    public class RenameDeviceCommand : IDomainCommand
    {
        /// <summary>
        /// A fresh id per instance; the event copies it to point back at the command.
        /// </summary>
        public Guid CommandId { get; } = Guid.NewGuid();
        public string NewName { get; set; }
    }

    public class DeviceRenamedEvent : IDomainEvent
    {
        public Guid EventId { get; } = Guid.NewGuid();
        public Guid CommandId { get; set; }
    }

    public class Journal
    {
        /// <summary>
        /// A ConcurrentQueue accepts enqueues from handlers on any thread and keeps them in
        /// insertion order.
        /// </summary>
        public ConcurrentQueue<string> Entries { get; } = new ConcurrentQueue<string>();
    }

    public class RenameDeviceHandler : ICommandHandler<RenameDeviceCommand>
    {
        private readonly Journal _journal;
        public RenameDeviceHandler(Journal journal) => _journal = journal;

        public Task Handle(RenameDeviceCommand command, CancellationToken cancellationToken)
        {
            // The command: prefix lets assertions tell command entries from event entries.
            _journal.Entries.Enqueue("command:" + command.NewName);
            return Task.CompletedTask;
        }
    }

    public class AuditHandler : IDomainEventHandler<DeviceRenamedEvent>
    {
        private readonly Journal _journal;
        public AuditHandler(Journal journal) => _journal = journal;

        public Task Handle(DeviceRenamedEvent domainEvent, CancellationToken cancellationToken)
        {
            // Entry is audit: plus the event id, matched exactly by the test.
            _journal.Entries.Enqueue("audit:" + domainEvent.EventId);
            return Task.CompletedTask;
        }
    }

    public class CacheHandler : IDomainEventHandler<DeviceRenamedEvent>
    {
        private readonly Journal _journal;
        public CacheHandler(Journal journal) => _journal = journal;

        public Task Handle(DeviceRenamedEvent domainEvent, CancellationToken cancellationToken)
        {
            // Entry is cache: plus the event id, so it differs from the audit entry for the same
            // event.
            _journal.Entries.Enqueue("cache:" + domainEvent.EventId);
            return Task.CompletedTask;
        }
    }

    public class CqrsDispatchTests
    {
        [Fact]
        public async Task A_command_reaches_its_handler_and_an_event_all_its_handlers()
        {
            using (var container = new WindsorContainer())
            {
                container.AddFacility<TypedFactoryFacility>();
                container.Install(new CqrsWindsorInstaller());
                // Both event handlers are registered under the same service type; the event
                // dispatcher is expected to reach each of them. Journal keeps Windsor's default
                // singleton lifestyle.
                container.Register(
                    Component.For<Journal>(),
                    Component.For<ICommandHandler<RenameDeviceCommand>>().ImplementedBy<RenameDeviceHandler>().LifestyleTransient(),
                    Component.For<IDomainEventHandler<DeviceRenamedEvent>>().ImplementedBy<AuditHandler>().LifestyleTransient(),
                    Component.For<IDomainEventHandler<DeviceRenamedEvent>>().ImplementedBy<CacheHandler>().LifestyleTransient());
                // Resolved once; as a singleton it is the same instance injected into every
                // transient handler.
                var journal = container.Resolve<Journal>();

                var command = new RenameDeviceCommand { NewName = "Scale 7" };
                await container.Resolve<IDomainCommandDispatcher>().Dispatch(command, CancellationToken.None);
                // A single entry shows the command reached one handler only.
                Assert.Equal(new[] { "command:Scale 7" }, journal.Entries.ToArray());

                var domainEvent = new DeviceRenamedEvent { CommandId = command.CommandId };
                await container.Resolve<IDomainEventDispatcher>().TryDispatch(domainEvent, CancellationToken.None);
                // Contains rather than an ordered check, since the test does not fix the order the
                // two event handlers run in.
                Assert.Contains("audit:" + domainEvent.EventId, journal.Entries);
                Assert.Contains("cache:" + domainEvent.EventId, journal.Entries);
                // Three entries in all, one from the command and one per event handler, so no
                // handler ran twice.
                Assert.Equal(3, journal.Entries.Count);
            }
        }
    }
}
