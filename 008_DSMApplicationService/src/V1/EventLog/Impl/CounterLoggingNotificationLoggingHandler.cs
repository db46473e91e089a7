/*
 * Handles counter operation notifications from MediatR. Each one is written as a single info line
 * giving the counter, operation, value and a local-time stamp. Event data is added only when it is
 * not blank.
 */
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using DSMApplication.Service.V1.DataAccess.Entities;
using MediatR;

namespace DSMApplication.Service.V1.EventLog.Impl
{
    public class CounterLoggingNotificationLoggingHandler : INotificationHandler<CounterOperationLogNotification>
    {

        public Task Handle(CounterOperationLogNotification notification, CancellationToken cancellationToken)
        {
            if (string.IsNullOrWhiteSpace(notification.EventData))
            {
                Logger.Info($@"[Counter Operation] Counter:{notification.CounterName}; Operation:{notification.Operation}; Value:{notification.Value}; Stamp:{notification.UtcDateStamp.ToLocalTime()};");
            }
            else
            {
                Logger.Info($@"[Counter Operation] Counter:{notification.CounterName}; Operation:{notification.Operation}; Value:{notification.Value}; Stamp:{notification.UtcDateStamp.ToLocalTime()}; " + @"EventData:" + notification.EventData);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Defaults to the no-op logger, so nothing is written until a real logger is assigned.
        /// </summary>
        public ILogger Logger { get; set; } = NullLogger.Instance;
    }
}
