/*
 * Contract for reacting to one event type asynchronously, with cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.CQRS.Events
{
    public interface IDomainEventHandler<in TEvent> where TEvent: IDomainEvent
    {
        Task Handle(TEvent domainEvent, CancellationToken cancellationToken);
    }
}
