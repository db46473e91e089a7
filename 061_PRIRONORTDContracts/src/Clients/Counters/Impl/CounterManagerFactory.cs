/*
 * Builds CounterManager objects that talk to the counter service over WCF. Each CreateManager call
 * takes a binding from the config provider and creates a new CounterServiceClient. It attaches a
 * validation-token behavior built from TokenSnapshot and asks the logging client factory for a
 * logging client. With the parameterless constructor, the factory owns its logging client factory
 * and copies TokenSnapshot and Logger into it on every call; an injected factory is used as given.
 * TokenSnapshot, Logger and the config properties are read at call time, so set them before
 * creating managers.
 */
using System;
using System.ServiceModel;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Clients.Config;
using PRIRONOR.TD.Contracts.Clients.Counters.Logging.Impl;
using PRIRONOR.TD.Contracts.Counters.Logging;
using PRIRONOR.TD.Contracts.Tokens;

namespace PRIRONOR.TD.Contracts.Clients.Counters.Impl
{
    /// <summary>
    /// Factory for counter manager
    /// </summary>
    public class CounterManagerFactory
        :ICounterManagerFactory
    {
        #region Private Members

        private readonly IWcfClientConfigProvider _clientConfigProvider;
        private readonly IServiceClientFactory<ICounterLoggingService> _counterLoggingServiceClientFactory;
        // The logging client factory made by the parameterless constructor, which takes this
        // factory's token snapshot and logger; null when one was given.
        private readonly CounterLoggingServiceClientFactory _ownCounterLoggingServiceClientFactory;

        #endregion

        #region Public Members

        /// <summary>
        /// Counter service config
        /// </summary>
        public ICounterServiceConfig ServiceConfig { get; set; }
        
        /// <summary>
        /// Counter logging service config
        /// </summary>
        public ICounterLoggingServiceConfig LoggingServiceConfig { get; set; }

        /// <summary>
        /// Token snapshot
        /// </summary>
        public IResourceSnapshot<IValidationToken> TokenSnapshot { get; set; }

        /// <summary>
        /// Logger
        /// </summary>
        public ILogger Logger { get; set; } = NullLogger.Instance;
        
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public CounterManagerFactory()
        {
            _clientConfigProvider = new WcfClientConfigProvider();
            // One object fills both fields, so CreateManager can reach the concrete type to set
            // its token snapshot and logger.
            _counterLoggingServiceClientFactory = _ownCounterLoggingServiceClientFactory = new CounterLoggingServiceClientFactory(_clientConfigProvider);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="clientConfigProvider">Client config provider</param>
        /// <param name="counterLoggingServiceClientFactory">Counter logging service client factory</param>
        public CounterManagerFactory(IWcfClientConfigProvider clientConfigProvider,
 IServiceClientFactory<ICounterLoggingService> counterLoggingServiceClientFactory)
        {
            // This path leaves the owned logging factory null, so CreateManager never changes the
            // injected one.
            _clientConfigProvider = clientConfigProvider ?? throw new ArgumentNullException(nameof(clientConfigProvider));
            _counterLoggingServiceClientFactory = counterLoggingServiceClientFactory ?? throw new ArgumentNullException(nameof(counterLoggingServiceClientFactory));
        }
        #endregion

        #region ICounterManagerFactory Implementation
        /// <summary>
        /// Only serviceUri is checked; counterLoggingUri is handed to the logging factory without a
        /// check.
        /// </summary>
        public ICounterManager CreateManager(Uri serviceUri, Uri counterLoggingUri)
        {
            if (serviceUri == null)
                throw new ArgumentNullException(nameof(serviceUri));

            var binding = _clientConfigProvider.GetDefaultBinding();
            var endpointAddress = new EndpointAddress(serviceUri);

            // The nested initializer adds to the Endpoint that ClientBase already built rather
            // than replacing it, so the binding and address stay. The behavior captures
            // TokenSnapshot as it is at this moment.
            var svc = new CounterServiceClient(binding, endpointAddress)
            {
                Logger = Logger,
                Endpoint =
                {
                    Behaviors =
                    {
                        new AddValidationTokenEndpointBehavior(TokenSnapshot)
                    }
                }
            };

            if (_ownCounterLoggingServiceClientFactory != null)
            {
                _ownCounterLoggingServiceClientFactory.TokenSnapshot = TokenSnapshot;
                _ownCounterLoggingServiceClientFactory.Logger = Logger;
            }

            // The logging client is created after the owned factory is updated, so it sees the
            // current snapshot and logger.
            return new CounterManager(svc, _counterLoggingServiceClientFactory.CreateClient(counterLoggingUri))
            {
                Logger = Logger
            };
        }

        /// <summary>
        /// A set ServiceConfig wins. The app settings object is touched only when ServiceConfig is
        /// null, so a missing CounterServiceUri setting fails only then.
        /// </summary>
        private Uri GetDefaultServiceUri()
        {
            if (ServiceConfig != null)
                return ServiceConfig.CounterServiceUri;

            return AppSettingsCounterServiceConfig.Instance.CounterServiceUri;
        }

        private Uri GetDefaultLoggingServiceUri()
        {
            if (LoggingServiceConfig != null)
                return LoggingServiceConfig.CounterLoggingServiceUri;

            return AppSettingsCounterLoggingServiceConfig.Instance.CounterLoggingServiceUri;
        }
        
        /// <summary>
        /// For example, with ServiceConfig set and LoggingServiceConfig null, the counter address
        /// comes from ServiceConfig and the logging address from the CounterLoggingServiceUri app
        /// setting.
        /// </summary>
        public ICounterManager CreateManager()
        {
            return CreateManager(GetDefaultServiceUri(), GetDefaultLoggingServiceUri());
        }

        /// <summary>
        /// Managers that are not IDisposable are ignored; a CounterManager disposes its counter
        /// service client.
        /// </summary>
        public void ReleaseManager(ICounterManager manager)
        {
            (manager as IDisposable)?.Dispose();
        }
        #endregion
    }
}
