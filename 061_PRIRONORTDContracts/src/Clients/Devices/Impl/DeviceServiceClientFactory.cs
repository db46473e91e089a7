using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Clients.Config;
using PRIRONOR.TD.Contracts.Devices;
using PRIRONOR.TD.Contracts.Tokens;

namespace PRIRONOR.TD.Contracts.Clients.Devices.Impl
{
  /// <summary>
  /// Common device client factory.
  /// </summary>
  public class DeviceServiceClientFactory : IServiceClientFactory<IDeviceService>
  {
    private readonly IWcfClientConfigProvider _clientConfigProvider;

    /// <summary>
    /// Gets or sets a service config, object which defines device service URL.
    /// </summary>
    public IDeviceServiceConfig ServiceConfig { get; set; }
    /// <summary>
    /// Gets or sets DI-provided validation token, that will be added to any client request, made
    /// by the factory.
    /// </summary>
    public IResourceSnapshot<IValidationToken> TokenSnapshot { get; set; }

    /// <summary>
    /// Default constructor.
    /// </summary>
    public DeviceServiceClientFactory()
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
    public DeviceServiceClientFactory(IWcfClientConfigProvider clientConfigProvider)
    {
      _clientConfigProvider = clientConfigProvider ?? throw new ArgumentNullException(nameof(clientConfigProvider));
    }

    /// <summary>
    /// Throws when serviceUri is null. Every call creates a new client, which the caller must
    /// release with ReleaseClient.
    /// </summary>
    public IDeviceService CreateClient(Uri serviceUri, Binding binding = null)
    {
      if (serviceUri == null)
        throw new ArgumentNullException(nameof(serviceUri));

      // The binding is resolved before the BasicHttpBinding test, so the default binding is
      // covered by it.
      if (binding == null)
        binding = _clientConfigProvider.GetDefaultBinding();

      var remoteAddress = new EndpointAddress(serviceUri);
      var client = new DeviceServiceClient(binding, remoteAddress)
      {
        Logger = Logger
      };

      // Only BasicHttpBinding clients send the validation token.
      if (binding is BasicHttpBinding)
        client.Endpoint.Behaviors.Add(new AddValidationTokenEndpointBehavior(TokenSnapshot));
      return client;
    }

    private Uri GetDefaultServiceUri()
    {
      // ServiceConfig, when injected, overrides the app-settings singleton.
      return ServiceConfig != null
        ? ServiceConfig.DeviceServiceUri
        : AppSettingsDeviceServiceConfig.Instance.DeviceServiceUri;
    }

    /// <inheritdoc />
    public IDeviceService CreateClient()
    {
      return CreateClient(serviceUri: GetDefaultServiceUri());
    }

    /// <summary>
    /// Releases a client, correctly disposing all the resources acquired.
    /// </summary>
    /// <param name="client">Client instance.</param>
    public void ReleaseClient(IDeviceService client)
    {
      ServiceClientRelease.Release(client);
    }
  }
}
