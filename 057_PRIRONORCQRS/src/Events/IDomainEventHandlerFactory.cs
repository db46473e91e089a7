/*
 * Factory contract that supplies every handler for an event type and takes handlers back, one at a
 * time or as a set.
 */
using System.Collections.Generic;

namespace PRIRONOR.CQRS.Events
{
    public interface IDomainEventHandlerFactory
    {
        IEnumerable<IDomainEventHandler<T>> CreateEventHandlers<T>() where T : IDomainEvent;
        void ReleaseHandlers<T>(IEnumerable<IDomainEventHandler<T>> handlers) where T : IDomainEvent;
        void ReleaseHandler<T>(IDomainEventHandler<T> handler) where T : IDomainEvent;
    }
}
