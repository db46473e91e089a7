/*
 * Creates and caches WCF clients for the reference data service. CreateClient() reuses the cached
 * client while its channel state is Created, Opening or Opened; otherwise it releases that client
 * and builds a new one from the configured URI. Each new client uses the given or the default
 * binding, and a BasicHttpBinding client also gets an endpoint behavior that adds the validation
 * token from TokenSnapshot. The client logs around its single service call, which fetches
 * countries for a language.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Clients;
using PRIRONOR.TD.Contracts.Clients.Config;
using PRIRONOR.TD.Contracts.Tokens;

namespace PRIRONOR.TD.Contracts.DsmReferenceData.Impl {

    /// <summary>
    /// Thin ClientBase wrapper whose Channel forwards calls to the service contract.
    /// </summary>
    internal sealed class DsmReferenceDataServiceClient : ClientBase<IDsmReferenceDataService>, IDsmReferenceDataServiceClient {
        private readonly ILogger _logger;

        public DsmReferenceDataServiceClient(
            ILogger logger,
            Binding binding,
            EndpointAddress endpointAddress) : base(binding, endpointAddress) {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// A client counts as usable before it is opened and while it opens or is open; in the
        /// Closing, Closed or Faulted state the factory replaces it.
        /// </summary>
        public bool IsAvailable => State == CommunicationState.Created ||
            State == CommunicationState.Opened || 
            State == CommunicationState.Opening;

        public Countries.CountriesResponse GetCountriesForLanguage(Countries.CountriesRequest countries) {
            // The ?. operator lets a null request still be logged; the request goes to the service
            // unchanged.
            _logger.Debug("Calling GetCountriesForLanguage for language code " + countries?.ThreeLetterLanguageCode);
            var response = Channel.GetCountriesForLanguage(countries);
            // Expects a non-null response with a non-null Countries collection; otherwise this
            // logging line throws NullReferenceException.
            _logger.Debug(string.Format("Returning {0} countries", response.Countries.Count));
            return response;
        }   
    }

    public sealed class DsmReferenceDataServiceClientFactory : IServiceClientFactory<IDsmReferenceDataServiceClient> {

        private readonly ILogger _logger;
        private readonly IDsmReferenceDataServiceConfig _config;
        private readonly IWcfClientConfigProvider _clientConfigProvider;

        /// <summary>
        /// Cached client shared across CreateClient calls; the factory holds at most one at a time.
        /// </summary>
        private IDsmReferenceDataServiceClient _client;

        /// <summary>
        /// This should always get assigned with an instance of resource snapshot injected into a higher-level
        /// client code and used by it. This way a top-level client and all service clients will always
        /// share the same single known-valid token
        /// </summary>
        public IResourceSnapshot<IValidationToken> TokenSnapshot { get; set; }

        public DsmReferenceDataServiceClientFactory(
            ILogger logger,
            IDsmReferenceDataServiceConfig config,
            IWcfClientConfigProvider clientConfigProvider) {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _config = config ?? throw new ArgumentNullException(nameof(config));
            _clientConfigProvider = clientConfigProvider ?? throw new ArgumentNullException(nameof(clientConfigProvider));
        }

        /// <summary>
        /// Convenience constructor that takes its settings from
        /// AppSettingsDsmReferenceDataServiceConfig.Instance and a new WcfClientConfigProvider.
        /// </summary>
        public DsmReferenceDataServiceClientFactory(  
            ILogger logger) : this(
            logger,
            AppSettingsDsmReferenceDataServiceConfig.Instance,
            new WcfClientConfigProvider()
        ) { }

        public IDsmReferenceDataServiceClient CreateClient() {
            // The test is true both when no client exists (null) and when the cached client
            // reports it is unusable.
            if (_client?.IsAvailable != true) {
                _client = CreateClient(_config.DsmReferenceDataServiceUri);
            }
            return _client;
        }

        public IDsmReferenceDataServiceClient CreateClient(Uri serviceUri, Binding binding = null) {
            // The previous client is released before it is replaced, even if it is still
            // available, so callers holding it should stop using it.
            ReleaseClient(_client);
            _client = CreateNewClient(serviceUri, binding);
            return _client;
        }

        private DsmReferenceDataServiceClient CreateNewClient(Uri serviceUri, Binding binding) {
            if (serviceUri == null) {
                throw new ArgumentNullException(nameof(serviceUri));
            }
            if (binding == null) {
                // A null binding falls back to the provider's default binding.
                binding = _clientConfigProvider.GetDefaultBinding();
            }
            var _address = new EndpointAddress(serviceUri);
            var client = new DsmReferenceDataServiceClient(_logger, binding, _address);
            // The token behavior is attached only for BasicHttpBinding. TokenSnapshot is read here
            // at creation time, so it must be assigned before CreateClient is called.
            if(binding is BasicHttpBinding) {
                client.Endpoint.Behaviors.Add(new AddValidationTokenEndpointBehavior(TokenSnapshot));
            }
            return client;
        }

        /// <summary>
        /// This does not clear _client; CreateClient() replaces the cached client only when
        /// IsAvailable is not true.
        /// </summary>
        public void ReleaseClient(IDsmReferenceDataServiceClient client) {
            ServiceClientRelease.Release(client);
        }  
    }
}
