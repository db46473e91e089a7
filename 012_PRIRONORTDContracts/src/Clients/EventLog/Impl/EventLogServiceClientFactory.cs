/*
 * Builds a fresh event log client on each CreateClient call without caching it, so each caller
 * owns and releases its own. The parameterless overload uses ServiceConfig's address when
 * ServiceConfig is set and the app-settings singleton's otherwise. The other overload takes any
 * address and an optional binding. BasicHttpBinding clients, including those on the provider's
 * default binding, get an endpoint behaviour fed from TokenSnapshot.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Clients.Config;
using PRIRONOR.TD.Contracts.EventLog;
using PRIRONOR.TD.Contracts.Tokens;

namespace PRIRONOR.TD.Contracts.Clients.EventLog.Impl
{
    public class EventLogServiceClientFactory:IServiceClientFactory<IEventLogService>
    {
        private readonly IWcfClientConfigProvider _clientConfigProvider;
        public IEventLogServiceConfig ServiceConfig { get; set; }

        /// <summary>
        /// Uses a WcfClientConfigProvider, so a missing binding becomes its BasicHttpBinding.
        /// </summary>
        public EventLogServiceClientFactory()
            :this(new WcfClientConfigProvider()) {}
        public IResourceSnapshot<IValidationToken> TokenSnapshot { get; set; }
        public ILogger Logger { get; set; } = NullLogger.Instance;
        public EventLogServiceClientFactory(IWcfClientConfigProvider clientConfigProvider)
        {
            _clientConfigProvider = clientConfigProvider ?? throw new ArgumentNullException(nameof(clientConfigProvider));
        }

        public IEventLogService CreateClient(Uri serviceUri, Binding binding = null)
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
            var client = new EventLogServiceClient(binding, endpointAddress)
            {
                Logger = Logger,
            };
            // Only BasicHttpBinding, or a subclass of it, gets the token behaviour; clients on
            // other bindings are built without it.
            if (binding is BasicHttpBinding)
            {
                client.Endpoint.Behaviors.Add(new AddValidationTokenEndpointBehavior(TokenSnapshot));
            }
            return client;
        }

        private Uri GetDefaultServiceUri()
        {
            // ServiceConfig wins whenever it is set, even if its EventLogServiceUri is null, and a
            // null address then makes CreateClient throw ArgumentNullException.
            return ServiceConfig != null ?
                ServiceConfig.EventLogServiceUri :
                AppSettingsEventLogServiceConfig.Instance.EventLogServiceUri;
        }
        public IEventLogService CreateClient()
        {
            return CreateClient(GetDefaultServiceUri());
        }

        /// <summary>
        /// Disposes the client if it supports IDisposable; a faulted channel is aborted instead. Null is ignored.
        /// </summary>
        public void ReleaseClient(IEventLogService client)
        {
            ServiceClientRelease.Release(client);
        }
    }
}
