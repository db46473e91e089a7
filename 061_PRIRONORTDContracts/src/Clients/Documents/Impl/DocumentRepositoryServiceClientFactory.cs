using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Clients.Config;
using PRIRONOR.TD.Contracts.Documents;
using PRIRONOR.TD.Contracts.Tokens;

namespace PRIRONOR.TD.Contracts.Clients.Documents.Impl
{
  /// <summary>
  /// Document repository service WCF client factory.
  /// </summary>
  public class DocumentRepositoryServiceClientFactory : IServiceClientFactory<IServiceDocumentRepositoryService>
  {
    private readonly IWcfClientConfigProvider _clientConfigProvider;

    /// <summary>
    /// Gets or sets a service config, object which defines document repository service URL.
    /// </summary>
    public IDocumentRepositoryServiceConfig ServiceConfig { get; set; }
    /// <summary>
    /// Gets or sets DI-provided validation token, that will be added to any client request, made
    /// by the factory.
    /// </summary>
    public IResourceSnapshot<IValidationToken> TokenSnapshot { get; set; }

    /// <summary>
    /// Default constructor.
    /// </summary>
    public DocumentRepositoryServiceClientFactory()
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
    public DocumentRepositoryServiceClientFactory(IWcfClientConfigProvider clientConfigProvider)
    {
      _clientConfigProvider = clientConfigProvider ?? throw new ArgumentNullException(nameof(clientConfigProvider));
    }

    /// <summary>
    /// Throws when serviceUrl is null. A null binding is replaced by the provider's default before
    /// the token check.
    /// </summary>
    public IServiceDocumentRepositoryService CreateClient(Uri serviceUrl, Binding binding = null)
    {
      if (serviceUrl == null)
        throw new ArgumentNullException(nameof(serviceUrl));

      if (binding == null)
        binding = _clientConfigProvider.GetDefaultBinding();

      var remoteAddress = new EndpointAddress(serviceUrl);
      var client = new DocumentRepositoryServiceClient(binding, remoteAddress)
      {
        Logger = Logger
      };

      // Only BasicHttpBinding clients get the token behavior.
      if (binding is BasicHttpBinding)
        client.Endpoint.Behaviors.Add(new AddValidationTokenEndpointBehavior(TokenSnapshot));
      return client;
    }

    /// <summary>
    /// Uses ServiceConfig when it is set. Otherwise the URI is read from the app-settings config
    /// shown below.
    /// </summary>
    private Uri DefaultServiceUrl
    {
      get {
        return ServiceConfig != null
          ? ServiceConfig.DocumentRepositoryServiceUri
          : AppSettingsDocumentsRepositoryServiceConfig.Instance.DocumentRepositoryServiceUri;
      }
    }

    /// <inheritdoc />
    public IServiceDocumentRepositoryService CreateClient()
    {
      // Passes the default URL through the same null check as an explicit one.
      return CreateClient(DefaultServiceUrl);
    }

    /// <summary>
    /// Releases a client, correctly disposing all the resources acquired.
    /// </summary>
    /// <param name="client">Client instance.</param>
    public void ReleaseClient(IServiceDocumentRepositoryService client)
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
