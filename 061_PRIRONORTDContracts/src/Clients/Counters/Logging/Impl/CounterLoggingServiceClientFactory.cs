using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Clients.Config;
using PRIRONOR.TD.Contracts.Counters.Logging;
using PRIRONOR.TD.Contracts.Tokens;

namespace PRIRONOR.TD.Contracts.Clients.Counters.Logging.Impl
{
  /// <summary>
  /// Counter logging WCF client factory.
  /// </summary>
  public class CounterLoggingServiceClientFactory : IServiceClientFactory<ICounterLoggingService>
  {
    private readonly IWcfClientConfigProvider _clientConfigProvider;

    /// <summary>
    /// Gets or sets a service config, object which defines counter logging service URL.
    /// </summary>
    public ICounterLoggingServiceConfig ServiceConfig { get; set; }
    /// <summary>
    /// Gets or sets DI-provided validation token, that will be added to any client request, made
    /// by the factory.
    /// </summary>
    public IResourceSnapshot<IValidationToken> TokenSnapshot { get; set; }

    /// <summary>
    /// Default constructor.
    /// </summary>
    public CounterLoggingServiceClientFactory()
      : this(new WcfClientConfigProvider())
    {
    }

    /// <summary>
    /// Gets or sets a logger instance.
    /// Value will be assigned to any client created by a factory.
    /// </summary>
    public ILogger Logger { get; set; } = NullLogger.Instance;

    /// <summary>
    /// Constructor with WCF configuration provider.
    /// </summary>
    /// <param name="clientConfigProvider">Client configuration provider. Instance is not owned.</param>
    public CounterLoggingServiceClientFactory(IWcfClientConfigProvider clientConfigProvider)
    {
      _clientConfigProvider = clientConfigProvider ?? throw new ArgumentNullException(nameof(clientConfigProvider));
    }

    /// <summary>
    /// Throws when serviceUri is null. A null binding falls back to the provider's default.
    /// </summary>
    public ICounterLoggingService CreateClient(Uri serviceUri, Binding binding = null)
    {
      if (serviceUri == null)
        throw new ArgumentNullException(nameof(serviceUri));

      if (binding == null)
        binding = _clientConfigProvider.GetDefaultBinding();

      var remoteAddress = new EndpointAddress(serviceUri);
      var client = new CounterLoggingServiceClient(binding, remoteAddress)
      {
        Logger = Logger
      };

      // The token behavior is added only for BasicHttpBinding.
      if (binding is BasicHttpBinding)
        client.Endpoint.Behaviors.Add(new AddValidationTokenEndpointBehavior(TokenSnapshot));
      return client;
    }

    private Uri GetDefaultServiceUri()
    {
      // An injected ServiceConfig takes precedence over app settings.
      return ServiceConfig != null
        ? ServiceConfig.CounterLoggingServiceUri
        : AppSettingsCounterLoggingServiceConfig.Instance.CounterLoggingServiceUri;
    }

    /// <inheritdoc />
    public ICounterLoggingService CreateClient()
    {
      return CreateClient(serviceUri: GetDefaultServiceUri());
    }

    /// <summary>
    /// Releases a client, correctly disposing all the resources acquired.
    /// </summary>
    /// <param name="client">Client instance.</param>
    public void ReleaseClient(ICounterLoggingService client)
    {
      (client as IDisposable)?.Dispose();
    }
  }
}
