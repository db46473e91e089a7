/*
 * Handles the internal event log request sent through MediatR. It builds an EventLog entity,
 * stores it through the event log data access service, and then publishes an EventLogNotification
 * that carries the stored values for notification handlers. Any exception thrown while storing or
 * publishing is logged and not rethrown, so the sender does not see the failure.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using DSMApplication.Service.V1.DataAccess;
using DSMApplication.Service.V1.DataAccess.Entities;
using MediatR;

namespace DSMApplication.Service.V1.EventLog.Impl
{
    public class EventLogCommandHandler : AsyncRequestHandler<EventLogRequest>
    {
        /// <summary>
        /// The default DateTime; a request stamp equal to it is treated as not supplied.
        /// </summary>
        private static readonly DateTime EmptyDate = new DateTime();

        private readonly IEventLogDataAccessService _dataAccessService;
        private readonly IMediator _mediator;
        public ILogger Logger { get; set; } = NullLogger.Instance;

        public EventLogCommandHandler(IEventLogDataAccessService dataAccessService, IMediator mediator)
        {
            _dataAccessService = dataAccessService;
            _mediator = mediator;
        }

        protected override async Task Handle(EventLogRequest request, CancellationToken cancellationToken)
        {
            try
            {
                // A request with no stamp gets the current UTC time here. The insert and the
                // notification therefore carry the same value.
                var log = new DataAccess.Entities.EventLog
                {
                    Type = request.Type,
                    UtcDateStamp = DateTime.Equals(request.UtcDateStamp, EmptyDate)
                    ? DateTime.UtcNow
                    : request.UtcDateStamp,
                    EventData = request.EventData,
                    Source = request.Source
                };

                _dataAccessService.Insert(log);

                // Copied from the entity rather than from the request, so the notification
                // reflects exactly what was stored.
                var notification = new EventLogNotification
                {
                    Type = log.Type,
                    UtcDateStamp = log.UtcDateStamp,
                    EventData = log.EventData,
                    Source = log.Source
                };

                // Runs only after Insert returns; if Insert throws, no notification is published.
                await _mediator.Publish(notification, cancellationToken);
            }
            catch (Exception exception)
            {
                Logger.Error($@"Error while processing command {request}", exception);
            }
        }
    }
}
