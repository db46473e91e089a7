/*
 * Contracts for an event handler that also accepts per-command callback registrations, each
 * returned as an IDisposable that ends the registration, plus a factory that creates and releases
 * such handlers.
 */
using System;
using PRIRONOR.CQRS.Events;

namespace PRIRONOR.CQRS.InlineCmd
{
    public interface IDomainEventCallbackHandlerFactory
    {
        IDomainEventCallbackHandler<TEvent> CreateCallbackHandler<TEvent>() where TEvent : IDomainEvent;
        void ReleaseHandler<TEvent>(IDomainEventCallbackHandler<TEvent> handler) where TEvent : IDomainEvent;
    }

    public interface IDomainEventCallbackHandler<TEvent> : IDomainEventHandler<TEvent> where TEvent : IDomainEvent
    {
        IDisposable RegisterObserver(Guid sourceCommandId, Action<TEvent> callback);
    }
}
