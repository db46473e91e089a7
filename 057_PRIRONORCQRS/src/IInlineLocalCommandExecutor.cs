/*
 * Contract for running a command while routing events of one, two or three chosen types to
 * callbacks the caller supplies. Each overload takes the command, one callback per event type and
 * a cancellation token, and returns a task for the whole run.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.CQRS
{
    public interface IInlineLocalCommandExecutor
    {
        Task InvokeCommand<TE, TCommand>(TCommand command, Action<TE> eventCallback, CancellationToken cancellationToken) 
            where TE : IDomainEvent
            where TCommand : IDomainCommand;

        Task InvokeCommand<TE1, TE2, TCommand>(TCommand command, Action<TE1> event1Callback, Action<TE2> event2Callback, CancellationToken cancellationToken)
            where TE1 : IDomainEvent
            where TE2 : IDomainEvent
            where TCommand : IDomainCommand;

        Task InvokeCommand<TE1, TE2, TE3, TCommand>(TCommand command, Action<TE1> event1Callback, Action<TE2> event2Callback, Action<TE3> event3Callback, CancellationToken cancellationToken)
            where TE1 : IDomainEvent
            where TE2 : IDomainEvent
            where TE3 : IDomainEvent
            where TCommand : IDomainCommand;
    }
}
