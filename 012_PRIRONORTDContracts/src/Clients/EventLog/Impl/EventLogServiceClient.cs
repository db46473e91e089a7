/*
 * Forwards each event log request to the WCF channel, throwing ArgumentNullException first for a
 * null request so nothing is sent. Logger is held but this class never writes to it.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.EventLog;

namespace PRIRONOR.TD.Contracts.Clients.EventLog.Impl
{
    public class EventLogServiceClient : 
        ClientBase<IEventLogService>, 
        IEventLogService
    {
        public ILogger Logger { get; set; } = NullLogger.Instance;

        public EventLogServiceClient(Binding binding, EndpointAddress remoteAddress) 
            : base(binding, remoteAddress) { }

        public void Log(EventLogRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            Channel.Log(request);
        }
    }
}
