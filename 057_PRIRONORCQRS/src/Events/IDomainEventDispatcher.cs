using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.CQRS.Events
{
    public interface IDomainEventDispatcher
    {
        /// <summary>
        /// Dispatch an event to all subscribed event handlers in a fire and forget manner.
        /// If a subscriber has a temporary networking issue or some other transient issue while 
        /// handling the event those exceptions would be swallowed. The event publisher would be unaware
        /// of these transient issues and it would never retry publishing the event.
        /// Ordering is non deterministic across multiple event handlers
        /// </summary>
        void Dispatch<T>(T domainEvent) where T : IDomainEvent;

        /// <summary>
        /// Dispatch an event to all subscribed event handlers and wait for them to complete.
        /// Exceptions thrown by event handlers or publishers are logged and swallowed.
        /// Ordering is non deterministic across multiple event handlers
        /// </summary>
        Task Dispatch<T>(T domainEvent, CancellationToken cancellationToken) where T : IDomainEvent;
        /// <summary>
        /// Like Dispatch, but handler and publisher exceptions are rethrown after logging instead
        /// of swallowed.
        /// </summary>
        Task TryDispatch<T>(T domainEvent, CancellationToken cancellationToken) where T : IDomainEvent;
    }
}
