using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Clients.Config;
using PRIRONOR.TD.Contracts.EventLog;
using PRIRONOR.TD.Contracts.Tokens;

namespace PRIRONOR.TD.Contracts.Clients.EventLog.Impl
{
  /// <summary>
  /// Event log WCF client factory.
  /// </summary>
  public class EventLogServiceClientFactory : IServiceClientFactory<IEventLogService>
  {
    private readonly IWcfClientConfigProvider _clientConfigProvider;

    /// <summary>
    /// Gets or sets a service config, object which defines event log service URL.
    /// </summary>
    public IEventLogServiceConfig ServiceConfig { get; set; }
    /// <summary>
    /// Gets or sets DI-provided validation token, that will be added to any client request, made
    /// by the factory.
    /// </summary>
    public IResourceSnapshot<IValidationToken> TokenSnapshot { get; set; }

    /// <summary>
    /// Default constructor.
    /// </summary>
    public EventLogServiceClientFactory()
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
    public EventLogServiceClientFactory(IWcfClientConfigProvider clientConfigProvider)
    {
      _clientConfigProvider = clientConfigProvider ?? throw new ArgumentNullException(nameof(clientConfigProvider));
    }

    /// <summary>
    /// Throws ArgumentNullException when serviceUri is null. Each call returns a new client that
    /// the caller must release.
    /// </summary>
    public IEventLogService CreateClient(Uri serviceUri, Binding binding = null)
    {
      if (serviceUri == null)
        throw new ArgumentNullException(nameof(serviceUri));

      // The default binding is resolved first, so the BasicHttpBinding test below also applies to
      // it.
      if (binding == null)
        binding = _clientConfigProvider.GetDefaultBinding();

      var remoteAddress = new EndpointAddress(serviceUri);
      var client = new EventLogServiceClient(binding, remoteAddress)
      {
        Logger = Logger
      };

      // Only BasicHttpBinding clients carry the validation token header.
      if (binding is BasicHttpBinding)
        client.Endpoint.Behaviors.Add(new AddValidationTokenEndpointBehavior(TokenSnapshot));
      return client;
    }

    private Uri GetDefaultServiceUri()
    {
      // An injected ServiceConfig wins over the app-settings singleton.
      return ServiceConfig != null
        ? ServiceConfig.EventLogServiceUri
        : AppSettingsEventLogServiceConfig.Instance.EventLogServiceUri;
    }

    /// <inheritdoc />
    public IEventLogService CreateClient()
    {
      // Uses the configured URI. A null URI from configuration surfaces as ArgumentNullException.
      return CreateClient(serviceUri: GetDefaultServiceUri());
    }

    /// <summary>
    /// Releases a client, correctly disposing all the resources acquired.
    /// </summary>
    /// <param name="client">Client instance.</param>
    public void ReleaseClient(IEventLogService client)
    {
      var communicationObject = client as ICommunicationObject;
      if (communicationObject != null && communicationObject.State == CommunicationState.Faulted)
      {
        communicationObject.Abort();
        return;
      }

      (client as IDisposable)?.Dispose();
    }
  }
}
