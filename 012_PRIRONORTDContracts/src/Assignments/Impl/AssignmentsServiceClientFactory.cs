/*
 * Builds and caches one assignments client. The parameterless CreateClient reuses the cached
 * client while it reports IsAvailable, and otherwise builds a new one against the default URI.
 * Every CreateClient(uri, binding) call releases the previously cached client before replacing it,
 * so the old instance is aborted or disposed even when it is still open. The URI comes from
 * ServiceConfig when that is set, or else from the app-settings singleton, and a null binding
 * falls back to the config provider's default. Clients that use BasicHttpBinding get a behaviour
 * that adds the validation token from TokenSnapshot.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using JetBrains.Annotations;
using PRIRONOR.TD.Contracts.Clients;
using PRIRONOR.TD.Contracts.Clients.Config;
using PRIRONOR.TD.Contracts.Tokens;

namespace PRIRONOR.TD.Contracts.Assignments.Impl
{
    [UsedImplicitly]
    public sealed class AssignmentsServiceClientFactory : IServiceClientFactory<IAssignmentsServiceClient>
    {
        private readonly ILogger _logger;
        private readonly IWcfClientConfigProvider _clientConfigProvider;

        /// <summary>
        /// The last client handed out; both CreateClient overloads share it, and each rebuild
        /// replaces it.
        /// </summary>
        private IAssignmentsServiceClient _client;

        public IAssignmentsServiceConfig ServiceConfig { get; set; }

        /// <summary>
        /// The reference held at build time is passed into the token behaviour, so reassigning this
        /// property later does not change a client that already exists.
        /// </summary>
        public IResourceSnapshot<IValidationToken> TokenSnapshot { get; set; }

        public AssignmentsServiceClientFactory(ILogger logger, IWcfClientConfigProvider clientConfigProvider)
        {
            _logger = logger ?? throw new System.ArgumentNullException(nameof(logger));
            _clientConfigProvider = clientConfigProvider ?? throw new System.ArgumentNullException(nameof(clientConfigProvider));
        }

        public AssignmentsServiceClientFactory(ILogger logger)
            : this(logger, new WcfClientConfigProvider())
        {
        }

        public IAssignmentsServiceClient CreateClient()
        {
            // The check "!= true" catches both an empty cache (null) and a client that is no
            // longer available, for example a faulted one.
            if (_client?.IsAvailable != true)
            {
                _client = CreateClient(GetDefaultServiceUri(), null);
            }
            return _client;
        }


        public IAssignmentsServiceClient CreateClient(Uri serviceUri, Binding binding = null)
        {
            // Releases the cached client unconditionally, even when it is still usable, because
            // the new client always takes its place.
            ReleaseClient(_client);

            _client = CreateNewClient(serviceUri, binding);
            return _client;
        }

        private AssignmentsServiceClient CreateNewClient(Uri serviceUri, [CanBeNull] Binding binding)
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
            var client = new AssignmentsServiceClient(_logger, binding, endpointAddress);

            // Only BasicHttpBinding gets the token behaviour; a client built with any other
            // binding type sends its requests without it.
            if (binding is BasicHttpBinding)
            {
                client.Endpoint.Behaviors.Add(new AddValidationTokenEndpointBehavior(TokenSnapshot));
            }

            return client;
        }

        private Uri GetDefaultServiceUri()
        {
            if (ServiceConfig != null)
            {
                return ServiceConfig.AssignmentsServiceUri;
            }

            // This fallback is used only when no ServiceConfig has been assigned.
            return AppSettingsAssignmentsServiceConfig.Instance.AssignmentsServiceUri;
        }

        public void ReleaseClient(IAssignmentsServiceClient client)
        {
            // A faulted client is aborted. Otherwise disposal runs only when the client is IDisposable;
            // a null client is ignored.
            ServiceClientRelease.Release(client);
        }
    }
}
