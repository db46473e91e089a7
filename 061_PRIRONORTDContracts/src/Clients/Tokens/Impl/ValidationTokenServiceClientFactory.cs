/*
 * Builds WCF clients for the validation token service and disposes of them again. CreateClient
 * without arguments takes the address from ServiceConfig, or from the app-settings configuration
 * when none is set, and uses the provider's default binding. Each client gets the factory's
 * logger, plus a validation token behavior when the binding is BasicHttpBinding. Every call
 * returns a new client, which the caller passes back to ReleaseClient.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Clients.Config;
using PRIRONOR.TD.Contracts.Tokens;

namespace PRIRONOR.TD.Contracts.Clients.Tokens.Impl
{
  public class ValidationTokenServiceClientFactory : IServiceClientFactory<IValidationTokenService>
  {
    private readonly IWcfClientConfigProvider _clientConfigProvider;

    public IValidationTokenServiceConfig ServiceConfig { get; set; }
    /// <summary>
    /// Gets or sets DI-provided validation token, that will be added to any client request, made
    /// by the factory.
    /// </summary>
    public IResourceSnapshot<IValidationToken> TokenSnapshot { get; set; }

    public ValidationTokenServiceClientFactory()
      : this(new WcfClientConfigProvider())
    {
    }

    /// <summary>
    /// Gets or sets a logger instance.
    /// Value will be assigned to any client created by a factory.
    /// </summary>
    public ILogger Logger { get; set; } = NullLogger.Instance;

    /// <summary>
    /// The provider is only read for its default binding and is not disposed here.
    /// </summary>
    public ValidationTokenServiceClientFactory(IWcfClientConfigProvider clientConfigProvider)
    {
      _clientConfigProvider = clientConfigProvider ?? throw new ArgumentNullException(nameof(clientConfigProvider));
    }

    public IValidationTokenService CreateClient(Uri serviceUri, Binding binding = null)
    {
      if (serviceUri == null)
        throw new ArgumentNullException(nameof(serviceUri));

      if (binding == null)
        binding = _clientConfigProvider.GetDefaultBinding();

      var remoteAddress = new EndpointAddress(serviceUri);
      var client = new ValidationTokenServiceClient(binding, remoteAddress)
      {
        Logger = Logger,
      };

      // Clients on any other binding get no token behavior.
      if (binding is BasicHttpBinding)
        client.Endpoint.Behaviors.Add(new AddValidationTokenEndpointBehavior(TokenSnapshot));

      return client;
    }

    private Uri GetDefaultServiceUri()
    {
      return ServiceConfig != null
        ? ServiceConfig.ValidationTokenServiceUri
        : AppSettingsValidationTokenServiceConfig.Instance.ValidationTokenServiceUri;
    }

    public IValidationTokenService CreateClient()
    {
      return CreateClient(serviceUri: GetDefaultServiceUri());
    }

    public void ReleaseClient(IValidationTokenService client)
    {
      // A client that is not IDisposable, including null, is left alone.
      var disposable = client as IDisposable;
      if (disposable == null)
        return;

      // A faulted channel is aborted, because closing it through Dispose would throw a
      // CommunicationObjectFaultedException.
      if (client is ICommunicationObject communicationObject && communicationObject.State == CommunicationState.Faulted)
        communicationObject.Abort();
      else
        disposable.Dispose();
    }
  }
}
