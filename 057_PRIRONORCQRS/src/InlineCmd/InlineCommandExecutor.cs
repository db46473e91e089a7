/*
 * Runs a command through the command dispatcher while callbacks for up to three event types are
 * registered under the command's Guid, so events whose CommandId carries that Guid reach the
 * caller. Each registration lives only inside a using block around the awaited dispatch, so it is
 * removed when dispatch completes or throws. An event is seen only if its handling reaches the
 * callback handler before the dispatch task finishes. Events delivered after that find no
 * registration and are dropped.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.CQRS.Commands;
using PRIRONOR.CQRS.Events;

namespace PRIRONOR.CQRS.InlineCmd
{
    public class InlineCommandExecutor : IInlineLocalCommandExecutor
    {
        private readonly IDomainCommandDispatcher _commandDispatcher;
        private readonly IDomainEventCallbackHandlerFactory _callbackHandlerFactory;

        public InlineCommandExecutor(IDomainCommandDispatcher commandDispatcher, IDomainEventCallbackHandlerFactory callbackHandlerFactory)
        {
            _commandDispatcher = commandDispatcher;
            _callbackHandlerFactory = callbackHandlerFactory;
        }

        public async Task InvokeCommand<TE, TCommand>(TCommand command, Action<TE> eventCallback, CancellationToken cancellationToken)
            where TE : IDomainEvent
            where TCommand : IDomainCommand
        {
            var handler = _callbackHandlerFactory.CreateCallbackHandler<TE>();
            // Registration happens before dispatch; otherwise events raised during handling would
            // arrive with no observer.
            using (handler.RegisterObserver(command.CommandId, eventCallback))
            {
                await _commandDispatcher.Dispatch(command, cancellationToken);
            }
        }

        public async Task InvokeCommand<TE1, TE2, TCommand>(TCommand command, Action<TE1> event1Callback, 
            Action<TE2> event2Callback, CancellationToken cancellationToken)
            where TE1 : IDomainEvent
            where TE2 : IDomainEvent
            where TCommand : IDomainCommand
        {
            var handler1 = _callbackHandlerFactory.CreateCallbackHandler<TE1>();
            var handler2 = _callbackHandlerFactory.CreateCallbackHandler<TE2>();
            // Nested usings dispose in reverse order, so later registrations are removed first,
            // and all are gone before this method's task completes.
            using (handler1.RegisterObserver(command.CommandId, event1Callback))
            {
                using (handler2.RegisterObserver(command.CommandId, event2Callback))
                {
                    await _commandDispatcher.Dispatch(command, cancellationToken);                    
                }
            }
        }

        public async Task InvokeCommand<TE1, TE2, TE3, TCommand>(TCommand command, Action<TE1> event1Callback,
            Action<TE2> event2Callback, Action<TE3> event3Callback, CancellationToken cancellationToken)
            where TE1 : IDomainEvent
            where TE2 : IDomainEvent
            where TE3 : IDomainEvent
            where TCommand : IDomainCommand
        {
            // Each call resolves the handler for its own event type. Under the installer's
            // singleton registration, these are the shared instances the event dispatcher delivers
            // to.
            var handler1 = _callbackHandlerFactory.CreateCallbackHandler<TE1>();
            var handler2 = _callbackHandlerFactory.CreateCallbackHandler<TE2>();
            var handler3 = _callbackHandlerFactory.CreateCallbackHandler<TE3>();
            using (handler1.RegisterObserver(command.CommandId, event1Callback))
            {
                using (handler2.RegisterObserver(command.CommandId, event2Callback))
                {
                    using (handler3.RegisterObserver(command.CommandId, event3Callback))
                    {
                        await _commandDispatcher.Dispatch(command, cancellationToken);                        
                    }
                }
            }
        }
    }
}
