/*
 * Builds an uncached validation token client on each CreateClient call for the caller to own and
 * release. The overload without an address takes it from ServiceConfig when that is set, otherwise
 * from the app-settings singleton. A null binding becomes the provider's BasicHttpBinding, and
 * every BasicHttpBinding client gets an endpoint behaviour fed from TokenSnapshot, so the token
 * service's own calls go through it too.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Clients.Config;
using PRIRONOR.TD.Contracts.Tokens;

namespace PRIRONOR.TD.Contracts.Clients.Tokens.Impl
{
    public class ValidationTokenServiceClientFactory:IServiceClientFactory<IValidationTokenService>
    {
        private readonly IWcfClientConfigProvider _clientConfigProvider;
        public IValidationTokenServiceConfig ServiceConfig { get; set; }

        public ValidationTokenServiceClientFactory()
            :this(new WcfClientConfigProvider()) {}
        /// <summary>
        /// Read when each client is created; the behaviour gets whatever snapshot is set at that
        /// moment, null included.
        /// </summary>
        public IResourceSnapshot<IValidationToken> TokenSnapshot { get; set; }
        public ILogger Logger { get; set; } = NullLogger.Instance;
        public ValidationTokenServiceClientFactory(IWcfClientConfigProvider clientConfigProvider) 
        {
            _clientConfigProvider = clientConfigProvider ?? throw new ArgumentNullException(nameof(clientConfigProvider));
        }

        public IValidationTokenService CreateClient(Uri serviceUri, Binding binding = null)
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
            // Logger is copied so that this client's Debug lines land in the factory's logger.
            var client = new ValidationTokenServiceClient(binding, endpointAddress)
            {
                Logger = Logger,
            };
            if (binding is BasicHttpBinding)
            {
                client.Endpoint.Behaviors.Add(new AddValidationTokenEndpointBehavior(TokenSnapshot));
            }
            return client;
        }

        private Uri GetDefaultServiceUri()
        {
            // A non-null ServiceConfig is used as is; if its ValidationTokenServiceUri is null,
            // CreateClient throws ArgumentNullException.
            return ServiceConfig != null ?
                ServiceConfig.ValidationTokenServiceUri : 
                AppSettingsValidationTokenServiceConfig.Instance.ValidationTokenServiceUri;
        }
        public IValidationTokenService CreateClient()
        {
            return CreateClient(GetDefaultServiceUri());
        }

        /// <summary>
        /// Disposing a ClientBase closes its channel; a faulted channel is aborted instead. Any
        /// other implementation is ignored.
        /// </summary>
        public void ReleaseClient(IValidationTokenService client)
        {
            ServiceClientRelease.Release(client);
        }
    }
}
