/*
 * Builds LarsDirectConnectClient instances and keeps the latest in _client so callers can share
 * it. Passing an endpoint disposes the cached client and replaces it; the parameterless
 * CreateClient reuses it until it is no longer available, then rebuilds it from the configured
 * URI. A missing binding comes from the config provider.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using PRIRONOR.LARS.Contracts.Clients.Config;
using Castle.Core.Logging;

namespace PRIRONOR.LARS.Contracts.Clients.DirectConnect.Impl
{
  public class LarsDirectConnectClientFactory : ILarsServiceClientFactory<ILarsDirectConnectClient>
  {
    private readonly ILarsDirectConnectServiceConfig _serviceConfig;
    private readonly ILarsWcfClientConfigProvider _clientConfigProvider;

    private ILarsDirectConnectClient _client;

    public ILogger Logger { get; set; } = NullLogger.Instance;

    public LarsDirectConnectClientFactory(ILarsDirectConnectServiceConfig serviceConfig)
        : this(serviceConfig, new LarsDefaultWcfClientConfigProvider())
    {
    }

    public LarsDirectConnectClientFactory(ILarsDirectConnectServiceConfig serviceConfig, ILarsWcfClientConfigProvider clientConfigProvider)
    {
      _serviceConfig = serviceConfig ?? throw new ArgumentNullException(nameof(serviceConfig));
      _clientConfigProvider = clientConfigProvider ?? throw new ArgumentNullException(nameof(clientConfigProvider));
    }

    public ILarsDirectConnectClient CreateClient(Uri serviceUri, Binding binding = null)
    {
      ReleaseClient(_client); // just in case

      _client = CreateNewClient(serviceUri, binding);
      return _client;
    }

    public ILarsDirectConnectClient CreateClient()
    {
      // With no cached client, _client?.IsAvailable is null and null != true holds, so a client is
      // built; an aborted or closed client reports false and is replaced the same way.
      if (_client?.IsAvailable != true)
      {
        _client = CreateClient(_serviceConfig.DirectConnectServiceUri);
      }

      return _client;
    }

    private ILarsDirectConnectClient CreateNewClient(Uri serviceUri, Binding binding = null)
    {
      if (serviceUri == null)
      {
        throw new ArgumentNullException(nameof(serviceUri));
      }

      if (binding == null)
      {
        binding = _clientConfigProvider.GetDefaultBinding();
      }

      var endpoint = new EndpointAddress(serviceUri);
      return new LarsDirectConnectClient(binding, endpoint) { Logger = Logger };
    }

    /// <summary>
    /// For a LarsDirectConnectClient, disposing closes or aborts its channel, so a released cached
    /// client reports IsAvailable false and gets replaced on the next parameterless CreateClient.
    /// </summary>
    public void ReleaseClient(ILarsDirectConnectClient client)
    {
      (client as IDisposable)?.Dispose();
    }
  }
}
