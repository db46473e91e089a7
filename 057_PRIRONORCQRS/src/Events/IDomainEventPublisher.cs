/*
 * Contract for publishing one event type onward asynchronously, with cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.CQRS.Events
{
    public interface IDomainEventPublisher<in TEvent> where TEvent : IDomainEvent
    {
        Task Publish(TEvent domainEvent, CancellationToken cancellationToken);
    }
}
