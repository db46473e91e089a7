/*
 * Creates an uncached printing client on each CreateClient call; callers own it and return it
 * through ReleaseClient. The overload without an address uses ServiceConfig's printing address if
 * ServiceConfig is set, else the app-settings singleton's. A missing binding falls back to the
 * provider's BasicHttpBinding. Any BasicHttpBinding client gets an endpoint behaviour built from
 * TokenSnapshot as it stands at creation.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Clients.Config;
using PRIRONOR.TD.Contracts.Printing;
using PRIRONOR.TD.Contracts.Tokens;

namespace PRIRONOR.TD.Contracts.Clients.Printing.Impl
{
    public class PrintingServiceClientFactory:IServiceClientFactory<IPrintingService>
    {
        private readonly IWcfClientConfigProvider _clientConfigProvider;
        public IPrintingServiceConfig ServiceConfig { get; set; }

        public PrintingServiceClientFactory()
            :this(new WcfClientConfigProvider()) {}
        public IResourceSnapshot<IValidationToken> TokenSnapshot { get; set; }
        public ILogger Logger { get; set; } = NullLogger.Instance;
        /// <summary>
        /// Throws on a null provider, because every call that omits a binding depends on it.
        /// </summary>
        public PrintingServiceClientFactory(IWcfClientConfigProvider clientConfigProvider)
        {
            _clientConfigProvider = clientConfigProvider ?? throw new ArgumentNullException(nameof(clientConfigProvider));
        }

        public IPrintingService CreateClient(Uri serviceUri, Binding binding = null)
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
            // The factory's Logger is passed on, so the client's Debug lines for GetPrinters and
            // Print reach it.
            var client = new PrintingServiceClient(binding, endpointAddress)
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
            // A set ServiceConfig is used even when its PrintingServiceUri is null, and a null
            // address leads CreateClient to throw.
            return ServiceConfig != null ?
                ServiceConfig.PrintingServiceUri :
                AppSettingsPrintingServiceConfig.Instance.PrintingServiceUri;
        }
        public IPrintingService CreateClient()
        {
            return CreateClient(GetDefaultServiceUri());
        }

        /// <summary>
        /// Only IDisposable clients are disposed; a faulted channel is aborted instead. A null
        /// client is ignored.
        /// </summary>
        public void ReleaseClient(IPrintingService client)
        {
            ServiceClientRelease.Release(client);
        }
    }
}
