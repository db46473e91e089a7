/*
 * Marks an event with its own Guid and the Guid of its command.
 */
using System;

namespace PRIRONOR.CQRS
{
    public interface IDomainEvent
    {
        Guid EventId { get; }
        Guid CommandId { get; }
    }
}
