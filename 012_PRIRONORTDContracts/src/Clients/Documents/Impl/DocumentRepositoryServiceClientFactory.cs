/*
 * Creates a new document repository client on every CreateClient call and keeps no reference to
 * it, so the caller owns each one and hands it back through ReleaseClient. The default address
 * comes from ServiceConfig when that is set, otherwise from the app-settings singleton, and it is
 * read again on each call. Clients over a BasicHttpBinding, which is what the default provider
 * returns, get an endpoint behaviour built from TokenSnapshot.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Clients.Config;
using PRIRONOR.TD.Contracts.Documents;
using PRIRONOR.TD.Contracts.Tokens;

namespace PRIRONOR.TD.Contracts.Clients.Documents.Impl
{
    public class DocumentRepositoryServiceClientFactory:IServiceClientFactory<IServiceDocumentRepositoryService>
    {
        private readonly IWcfClientConfigProvider _clientConfigProvider;
        public IDocumentRepositoryServiceConfig ServiceConfig { get; set; }

        public DocumentRepositoryServiceClientFactory()
            :this(new WcfClientConfigProvider()) {}
        public IResourceSnapshot<IValidationToken> TokenSnapshot { get; set; }
        public ILogger Logger { get; set; } = NullLogger.Instance;
        public DocumentRepositoryServiceClientFactory(IWcfClientConfigProvider clientConfigProvider)
        {
            _clientConfigProvider = clientConfigProvider ?? throw new ArgumentNullException(nameof(clientConfigProvider));
        }

        /// <summary>
        /// A null binding is replaced by the provider's default; the uri has no fallback and must
        /// not be null.
        /// </summary>
        public IServiceDocumentRepositoryService CreateClient(Uri serviceUrl, Binding binding = null)
        {
            if (serviceUrl == null)
            {
                throw new ArgumentNullException(nameof(serviceUrl));
            }
            
            if (binding == null)
            {
                binding = _clientConfigProvider.GetDefaultBinding();
            }
            
            var endpointAddress = new EndpointAddress(serviceUrl);
            // The factory's Logger is copied at this moment; assigning a new one later does not
            // reach existing clients.
            var client = new DocumentRepositoryServiceClient(binding, endpointAddress)
            {
                Logger = Logger,
            };
            if (binding is BasicHttpBinding)
            {
                client.Endpoint.Behaviors.Add(new AddValidationTokenEndpointBehavior(TokenSnapshot));
            }

            return client;
        }

        /// <summary>
        /// Evaluated on each call, so a ServiceConfig set after construction takes effect for the
        /// next client.
        /// </summary>
        private Uri DefaultServiceUrl =>
            ServiceConfig != null ?
                ServiceConfig.DocumentRepositoryServiceUri :
                AppSettingsDocumentsRepositoryServiceConfig.Instance.DocumentRepositoryServiceUri;
        public IServiceDocumentRepositoryService CreateClient()
        {
            return CreateClient(DefaultServiceUrl);
        }

        /// <summary>
        /// Disposes IDisposable clients; a faulted channel is aborted instead. Null is ignored.
        /// </summary>
        public void ReleaseClient(IServiceDocumentRepositoryService client)
        {
            ServiceClientRelease.Release(client);
        }
    }
}
