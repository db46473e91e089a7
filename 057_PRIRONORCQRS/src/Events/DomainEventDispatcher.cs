/*
 * Delivers one domain event to every handler and every publisher the two factories supply. It
 * starts them all together and awaits them with Task.WhenAll, so they run in no set order. Each
 * handler or publisher goes back to its factory in its own finally block as soon as its own call
 * ends. A private flag decides how failures are handled: when false, errors are logged as warnings
 * and the task completes normally; when true, they are logged as errors and rethrown. The public
 * overloads differ only in which flag they pass and whether the caller waits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;

namespace PRIRONOR.CQRS.Events
{
    public class DomainEventDispatcher : IDomainEventDispatcher
    {
        private readonly IDomainEventHandlerFactory _eventHandlerFactory;
        private readonly IDomainEventPublisherFactory _eventPublisherFactory;

        public ILogger Logger { get; set; } = NullLogger.Instance;

        public DomainEventDispatcher(IDomainEventHandlerFactory eventHandlerFactory, IDomainEventPublisherFactory eventPublisherFactory)
        {
            _eventHandlerFactory = eventHandlerFactory;
            _eventPublisherFactory = eventPublisherFactory;
        }

        /// <summary>
        /// Fire and forget implementation
        /// </summary>
        public void Dispatch<T>(T domainEvent) where T:IDomainEvent
        {
            // Checked here so a null event throws to the caller rather than inside the background
            // task.
            if (domainEvent == null)
                throw new ArgumentNullException(nameof(domainEvent));
            // The started task is neither returned nor awaited, so the caller returns at once and
            // cannot see the outcome; Wait holds a thread-pool thread until delivery ends.
            Task.Factory.StartNew(() =>
            {
                Dispatch(domainEvent, CancellationToken.None, false).Wait();
            });            
        }

        public async Task Dispatch<T>(T domainEvent, CancellationToken cancellationToken) where T : IDomainEvent
        {
            await Dispatch(domainEvent, cancellationToken, false);
        }

        public async Task TryDispatch<T>(T domainEvent, CancellationToken cancellationToken) where T : IDomainEvent
        {
            await Dispatch(domainEvent, cancellationToken, true);
        }

        private async Task Dispatch<T>(T domainEvent, CancellationToken cancellationToken, bool throwExceptions) where T : IDomainEvent
        {
            if (domainEvent == null)
                throw new ArgumentNullException(nameof(domainEvent));

            try
            {
                Logger.Debug($"About to dispatch event {typeof(T)} ID={domainEvent.EventId}, CommandId={domainEvent.CommandId}");
                var handlers = _eventHandlerFactory.CreateEventHandlers<T>();
                var forwarders = _eventPublisherFactory.CreatePublishers<T>();
                var count = 0;
                var handlerTasks = new List<Task>();
                // A factory may return null, which is treated as having nothing to deliver to.
                if (handlers != null)
                {
                    // AddRange enumerates the query, which calls Handle for each handler at once,
                    // so every handler is already running before any publisher is added.
                    handlerTasks.AddRange(from handler in handlers
                                          select Handle(domainEvent, handler, cancellationToken, throwExceptions));
                    count = handlerTasks.Count;
                }
                Logger.Debug($"Event {typeof(T)} : found {count} handlers.");

                if (forwarders != null)
                {
                    handlerTasks.AddRange(from forwarder in forwarders
                                          select Forward(domainEvent, forwarder, cancellationToken, throwExceptions));
                }
                // Example: two handlers and one publisher give count 2 and three tasks, so the log
                // reports 3 - 2 = 1 publisher.
                Logger.Debug($"Event {typeof(T)} : found {handlerTasks.Count - count} publishers.");

                await Task.WhenAll(handlerTasks);
                Logger.Debug($"Event {typeof(T)} ID={domainEvent.EventId}, CommandId={domainEvent.CommandId} dispatched and published");

            }
            catch (Exception ex) when (!throwExceptions)
            {
                // The exception filter lets errors pass through untouched when the flag is true.
                // Otherwise, failures from a factory, handler or publisher end up logged here and
                // swallowed.
                Logger.Warn($"Problem dispatching event {typeof(T)} - ID={domainEvent.EventId}.", ex);
            }
        }

        private async Task Handle<TEvent>(TEvent domainEvent, IDomainEventHandler<TEvent> handler, CancellationToken cancellationToken, bool throwExceptions) where TEvent : IDomainEvent
        {
            try
            {
                await handler.Handle(domainEvent, cancellationToken);
            }
            catch (Exception ex)
            {
                // With the flag set, a handler failure is logged as an error and rethrown.
                // Otherwise a warning is logged and the task completes, so Task.WhenAll still
                // waits for the rest.
                if (throwExceptions)
                {
                    Logger.Error($"Error while dispatching event {typeof(TEvent)} {domainEvent.EventId} for command {domainEvent.CommandId} to {handler.GetType()}"                                 , ex);
                    throw;
                }
                Logger.Warn($"Error while dispatching event {typeof(TEvent)} {domainEvent.EventId} for command {domainEvent.CommandId} to {handler.GetType()}", ex);
            }
            finally
            {
                _eventHandlerFactory.ReleaseHandler(handler);
            }
        }

        private async Task Forward<TEvent>(TEvent domainEvent, IDomainEventPublisher<TEvent> publisher, CancellationToken cancellationToken, bool throwExceptions) where TEvent : IDomainEvent
        {
            try
            {
                await publisher.Publish(domainEvent, cancellationToken);
            }
            catch (Exception ex)
            {
                // Unlike Handle, this logs publisher failures at error level whether or not they
                // are rethrown.
                Logger.Error($"Error while forwarding event {typeof(TEvent)} {domainEvent.EventId} for command {domainEvent.CommandId} to {publisher.GetType()}", ex);
                if (throwExceptions)
                    throw;
            }
            finally
            {
                _eventPublisherFactory.ReleasePublisher(publisher);
            }
        }
    }
}
