/*
 * Writes each published event log notification as one info line with source, type and a local-time
 * stamp. Event data is appended only when it is not null, empty or whitespace.
 */
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using DSMApplication.Service.V1.DataAccess.Entities;
using MediatR;

namespace DSMApplication.Service.V1.EventLog.Impl
{
    public class EventLogNotificationLoggingHandler : INotificationHandler<EventLogNotification>
    {
        public Task Handle(EventLogNotification notification, CancellationToken cancellationToken)
        {
            if (string.IsNullOrWhiteSpace(notification.EventData))
            {
                Logger.Info($@"[Event] Source:{notification.Source}; Type:{notification.Type}; Stamp:{notification.UtcDateStamp.ToLocalTime()};");
            }
            else
            {
                Logger.Info($@"[Event] Source:{notification.Source}; Type:{notification.Type}; Stamp:{notification.UtcDateStamp.ToLocalTime()}; " + @"EventData:" + notification.EventData);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Defaults to the no-op logger, so nothing is written until a real logger is assigned.
        /// </summary>
        public ILogger Logger { get; set; } = NullLogger.Instance;
    }
}
