using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Clients.Config;
using PRIRONOR.TD.Contracts.Printing;
using PRIRONOR.TD.Contracts.Tokens;

namespace PRIRONOR.TD.Contracts.Clients.Printing.Impl
{
  /// <summary>
  /// Builds printing clients. The default URI comes from ServiceConfig, or from app settings when
  /// ServiceConfig is not set.
  /// </summary>
  public class PrintingServiceClientFactory : IServiceClientFactory<IPrintingService>
  {
    private readonly IWcfClientConfigProvider _clientConfigProvider;

    public IPrintingServiceConfig ServiceConfig { get; set; }
    /// <summary>
    /// Gets or sets DI-provided validation token, that will be added to any client request, made
    /// by the factory.
    /// </summary>
    public IResourceSnapshot<IValidationToken> TokenSnapshot { get; set; }

    public PrintingServiceClientFactory()
      : this(new WcfClientConfigProvider())
    {
    }

    /// <summary>
    /// Gets or sets a logger instance.
    /// Value will be assigned to any client created by a factory.
    /// </summary>
    public ILogger Logger { get; set; } = NullLogger.Instance;

    public PrintingServiceClientFactory(IWcfClientConfigProvider clientConfigProvider)
    {
      _clientConfigProvider = clientConfigProvider ?? throw new ArgumentNullException(nameof(clientConfigProvider));
    }

    /// <summary>
    /// Throws when serviceUri is null. A null binding is replaced by the provider's default binding
    /// before the token check.
    /// </summary>
    public IPrintingService CreateClient(Uri serviceUri, Binding binding = null)
    {
      if (serviceUri == null)
        throw new ArgumentNullException(nameof(serviceUri));

      if (binding == null)
        binding = _clientConfigProvider.GetDefaultBinding();

      var remoteAddress = new EndpointAddress(serviceUri);
      var client = new PrintingServiceClient(binding, remoteAddress)
      {
        Logger = Logger,
      };

      // The token behavior is added only for BasicHttpBinding. Other bindings get no token header.
      if (binding is BasicHttpBinding)
        client.Endpoint.Behaviors.Add(new AddValidationTokenEndpointBehavior(TokenSnapshot));

      return client;
    }

    private Uri GetDefaultServiceUri()
    {
      // ServiceConfig, when set, overrides the app-settings singleton.
      return ServiceConfig != null
        ? ServiceConfig.PrintingServiceUri
        : AppSettingsPrintingServiceConfig.Instance.PrintingServiceUri;
    }

    public IPrintingService CreateClient()
    {
      return CreateClient(serviceUri: GetDefaultServiceUri());
    }

    /// <summary>
    /// Disposes the client if it is IDisposable; a faulted channel is aborted instead. Null and
    /// non-disposable values are ignored.
    /// </summary>
    public void ReleaseClient(IPrintingService client)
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
