/*
 * Relays events of one type to callbacks registered for a given command Guid. RegisterObserver
 * adds an entry to a shared list and returns a disposable token; disposing the token raises an
 * event that removes the entry again. Handle finds the entry whose command Guid matches the
 * event's and calls its callback. Every read or change of the list happens under one lock, so
 * registrations, removals and deliveries on different threads do not interleave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.CQRS.Events;

namespace PRIRONOR.CQRS.InlineCmd
{
    public class DomainEventCallbackHandler<TEvent> : IDomainEventCallbackHandler<TEvent> where TEvent : IDomainEvent
    {
        private readonly List<ObserverInfo> _observerInfos = new List<ObserverInfo>();
        private readonly object _syncLock = new object();

        public Task Handle(TEvent domainEvent, CancellationToken cancellationToken)
        {
            lock (_syncLock)
            {
                // Only the earliest registration with a matching Guid is called, and events with
                // no matching registration are ignored. The callback runs while the lock is held.
                var info = _observerInfos.FirstOrDefault(x => x.CommandId == domainEvent.CommandId);
                info?.Callback(domainEvent);
            }

            return Task.CompletedTask;
        }

        public IDisposable RegisterObserver(Guid sourceCommandId, Action<TEvent> callback)
        {
            var context = new RegistrationContext();
            var item = new ObserverInfo
            {
                Callback = callback,
                CommandId = sourceCommandId,
                Context = context
            };
            context.Disposed += ContextDisposed;            
            lock (_syncLock)
            {
                _observerInfos.Add(item);
            }
            return context;
        }

        private void ContextDisposed(object sender, EventArgs eventArgs)
        {
            lock (_syncLock)
            {
                var info = _observerInfos.FirstOrDefault(x=>x.Context == sender);
                if (info == null)
                    return;
                _observerInfos.Remove(info);
                // Because the subscription is removed here, a second Dispose of the same token
                // raises nothing.
                info.Context.Disposed -= ContextDisposed;
            }
        }

        private class ObserverInfo
        {
            public Action<TEvent> Callback { get; set; }
            public Guid CommandId { get; set; }
            public RegistrationContext Context { get; set; }
        }

        private class RegistrationContext : IDisposable
        {
            public event EventHandler Disposed;

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            private void Dispose(bool disposing)
            {
                if (disposing)
                {
                    Disposed?.Invoke(this, EventArgs.Empty);
                }
            }
        }
    }
}
