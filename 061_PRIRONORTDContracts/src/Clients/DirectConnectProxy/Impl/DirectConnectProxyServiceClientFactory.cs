using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using PRIRONOR.LARS.Contracts.Clients.DirectConnect;
using PRIRONOR.TD.Contracts.Clients.Config;
using PRIRONOR.TD.Contracts.Tokens;

namespace PRIRONOR.TD.Contracts.Clients.DirectConnectProxy.Impl
{
  /// <summary>
  /// Factory to create general direct connect WCF client.
  /// </summary>
  public class DirectConnectProxyServiceClientFactory : IServiceClientFactory<IDirectConnectProxyClient>
  {
    private readonly IWcfClientConfigProvider _clientConfigProvider;
    /// <summary>
    /// Holds the last client created. Each new creation disposes the previous one, so at most one
    /// client per factory stays live.
    /// </summary>
    private IDirectConnectProxyClient _client;

    /// <summary>
    /// Gets or sets a service config, object which defines direct connect service URL.
    /// </summary>
    public IDirectConnectProxyServiceConfig ServiceConfig { get; set; }
    /// <summary>
    /// Gets or sets DI-provided validation token, that will be added to any client request, made
    /// by the factory.
    /// </summary>
    public IResourceSnapshot<IValidationToken> TokenSnapshot { get; set; }

    /// <summary>
    /// Default constructor.
    /// </summary>
    public DirectConnectProxyServiceClientFactory()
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
    public DirectConnectProxyServiceClientFactory(IWcfClientConfigProvider clientConfigProvider)
    {
      _clientConfigProvider = clientConfigProvider ?? throw new ArgumentNullException(nameof(clientConfigProvider));
    }

    /// <inheritdoc/>
    public IDirectConnectProxyClient CreateClient(Uri serviceUri,
                                                  Binding binding = null)
    {
      // The previous client is disposed before a replacement is built. Anyone still holding the
      // old client gets a disposed object.
      ReleaseClient(_client);
      _client = CreateNewClient(serviceUri, binding);
      return _client;
    }

    /// <summary>
    /// Throws when serviceUri is null. Only BasicHttpBinding clients get the token behavior.
    /// </summary>
    private IDirectConnectProxyClient CreateNewClient(Uri serviceUri,
                                                  Binding binding)
    {
      if (serviceUri == null)
        throw new ArgumentNullException(nameof(serviceUri));

      if (binding == null)
        binding = _clientConfigProvider.GetDefaultBinding();

      var remoteAddress = new EndpointAddress(serviceUri);
      var client = new DirectConnectProxyServiceClient(binding, remoteAddress)
      {
        Logger = Logger
      };

      if (binding is BasicHttpBinding)
        client.Endpoint.Behaviors.Add(new AddValidationTokenEndpointBehavior(TokenSnapshot));
      return client;
    }

    private Uri GetDefaultServiceUri()
    {
      return ServiceConfig != null
        ? ServiceConfig.DirectConnectServiceUri
        : AppSettingsDirectConnectProxyServiceConfig.Instance.DirectConnectServiceUri;
    }

    /// <inheritdoc />
    public IDirectConnectProxyClient CreateClient()
    {
      // Reuses the cached client while it is Created, Opening or Opened. A faulted, aborted or
      // closed client, or no client at all, causes a new one to be built from the default URI.
      if (_client?.IsAvailable != true)
      _client = CreateClient(serviceUri: GetDefaultServiceUri());
      return _client;
    }

    /// <inheritdoc />
    public void ReleaseClient(IDirectConnectProxyClient client)
    {
      if (client is ICommunicationObject channel && channel.State == CommunicationState.Faulted)
      {
        channel.Abort();
        return;
      }
      (client as IDisposable)?.Dispose();
    }
  }
}
