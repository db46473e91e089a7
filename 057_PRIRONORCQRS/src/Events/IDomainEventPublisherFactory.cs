/*
 * Factory contract that supplies every publisher for an event type and takes publishers back after
 * use, one at a time or as a set.
 */
using System.Collections.Generic;

namespace PRIRONOR.CQRS.Events
{
    public interface IDomainEventPublisherFactory
    {
        IEnumerable<IDomainEventPublisher<TEvent>> CreatePublishers<TEvent>() where TEvent : IDomainEvent;
        void ReleasePublishers<TEvent>(IEnumerable<IDomainEventPublisher<TEvent>> publishers) where TEvent : IDomainEvent;
        void ReleasePublisher<TEvent>(IDomainEventPublisher<TEvent> publisher) where TEvent : IDomainEvent;
    }
}
