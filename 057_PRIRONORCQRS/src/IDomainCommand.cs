/*
 * Marks a command and gives it a Guid that identifies it.
 */
using System;

namespace PRIRONOR.CQRS
{
    public interface IDomainCommand
    {
        Guid CommandId { get; }
    }
}
