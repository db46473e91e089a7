using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.EventLog;

namespace PRIRONOR.TD.Contracts.Clients.EventLog.Impl
{
  /// <summary>
  /// Wcf event log client.
  /// </summary>
  public class EventLogServiceClient : ClientBase<IEventLogService>, IEventLogService
  {
    /// <summary>
    /// Gets or sets a logger instance.
    /// </summary>
    public ILogger Logger { get; set; } = NullLogger.Instance;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public EventLogServiceClient(Binding binding, EndpointAddress remoteAddress)
      : base(binding, remoteAddress)
    {
    }

    /// <summary>
    /// Logs the event.
    /// </summary>
    /// <param name="request">Request contents.</param>
    public void Log(EventLogRequest request)
    {
      // A null request fails here, before any channel is opened.
      if (request == null)
        throw new ArgumentNullException(nameof(request));

      Channel.Log(request);
    }
  }
}
