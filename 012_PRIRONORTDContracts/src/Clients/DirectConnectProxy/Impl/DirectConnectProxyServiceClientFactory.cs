/*
 * Builds direct-connect proxy clients and keeps the most recent one in _client for reuse. The
 * parameterless CreateClient returns the cached client while it reports IsAvailable; otherwise it
 * builds one for the configured default address. The overload that takes an address always
 * releases the cached client first and replaces it. Clients over a BasicHttpBinding, including the
 * provider's default, get an endpoint behaviour fed from TokenSnapshot.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Clients.Config;
using PRIRONOR.TD.Contracts.Tokens;

namespace PRIRONOR.TD.Contracts.Clients.DirectConnectProxy.Impl
{
    public class DirectConnectProxyServiceClientFactory:IServiceClientFactory<IDirectConnectProxyClient>
    {
        private readonly IWcfClientConfigProvider _clientConfigProvider;
        /// <summary>
        /// The only client this factory tracks; CreateClient(Uri, Binding) replaces it rather than
        /// adding to it.
        /// </summary>
        private IDirectConnectProxyClient _client;
        public IDirectConnectProxyServiceConfig ServiceConfig { get; set; }

        public DirectConnectProxyServiceClientFactory()
            :this(new WcfClientConfigProvider()) {}
        public IResourceSnapshot<IValidationToken> TokenSnapshot { get; set; }
        public ILogger Logger { get; set; } = NullLogger.Instance;
        public DirectConnectProxyServiceClientFactory(IWcfClientConfigProvider clientConfigProvider) 
        {
            _clientConfigProvider = clientConfigProvider ?? throw new ArgumentNullException(nameof(clientConfigProvider));
        }

        public IDirectConnectProxyClient CreateClient(Uri serviceUri, Binding binding = null)
        {
            // On the first call _client is still null and is passed to ReleaseClient as is.
            ReleaseClient(_client);
            _client = CreateNewClient(serviceUri, binding);
            
            return _client;
        }
        private IDirectConnectProxyClient CreateNewClient(Uri serviceUri, Binding binding)
        {
            if (serviceUri == null)
            {
                throw new ArgumentNullException(nameof(serviceUri));
            }
            
            if (binding == null)
            {
                binding = _clientConfigProvider.GetDefaultBinding();
            }
            
            var endpointAddress = new EndpointAddress(serviceUri);
            var client = new DirectConnectProxyServiceClient(binding, endpointAddress);
            // This is a type test, so subclasses of BasicHttpBinding also get the token behaviour.
            // The behaviour receives the TokenSnapshot held at this moment.
            if (binding is BasicHttpBinding)
            {
                client.Endpoint.Behaviors.Add(new AddValidationTokenEndpointBehavior(TokenSnapshot));
            }
            return client;
        }

        private Uri GetDefaultServiceUri()
        {
            return ServiceConfig != null ?
                       ServiceConfig.DirectConnectServiceUri :
                       AppSettingsDirectConnectProxyServiceConfig.Instance.DirectConnectServiceUri;
        }
        public IDirectConnectProxyClient CreateClient()
        {
            // Both a null client and an unavailable one (closed, closing or faulted) lead to a
            // fresh client for GetDefaultServiceUri, built through the overload that releases the
            // old one.
            if (_client?.IsAvailable != true)
            {
                _client = CreateClient(GetDefaultServiceUri());
            }

            return _client;
        }

        public void ReleaseClient(IDirectConnectProxyClient client)
        {
            ServiceClientRelease.Release(client);
        }
    }
}
