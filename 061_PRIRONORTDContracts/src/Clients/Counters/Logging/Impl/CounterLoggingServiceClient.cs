using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Counters.Logging;

namespace PRIRONOR.TD.Contracts.Clients.Counters.Logging.Impl
{
  /// <summary>
  /// Wcf counter logging client.
  /// </summary>
  public class CounterLoggingServiceClient : ClientBase<ICounterLoggingService>, ICounterLoggingService
  {
    /// <summary>
    /// Gets or sets a logger instance.
    /// </summary>
    public ILogger Logger { get; set; } = NullLogger.Instance;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public CounterLoggingServiceClient(Binding binding, EndpointAddress remoteAddress)
      : base(binding, remoteAddress)
    {
    }

    /// <summary>
    /// Logs the event.
    /// </summary>
    /// <param name="request">Request contents.</param>
    public void Log(CounterLogRequest request)
    {
      // Rejects a null request before the channel is used.
      if (request == null)
        throw new ArgumentNullException(nameof(request));

      Channel.Log(request);
    }
  }
}
