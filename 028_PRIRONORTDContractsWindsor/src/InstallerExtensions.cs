/*
 * Provides one extension method per remote service that wires a client into a Windsor container,
 * plus one method that wires server-side validation-token handling. Each client method follows the
 * same steps: it rejects a null container, installs CommonClientInstaller, registers a singleton
 * IServiceClientFactory<T> and a transient T built by that factory's CreateClient, and, if asked
 * to, registers the service's config interface from app settings. The server method installs
 * CommonServerInstaller instead and registers the token components directly. Every method returns
 * the same container, so calls can be chained.
 */
using System;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using PRIRONOR.TD.Contracts.Assignments;
using PRIRONOR.TD.Contracts.Assignments.Impl;
using PRIRONOR.CastleWindsor.Extensions.Config;
using PRIRONOR.TD.Contracts.Clients;
using PRIRONOR.TD.Contracts.Clients.Config;
using PRIRONOR.TD.Contracts.Clients.DirectConnectProxy;
using PRIRONOR.TD.Contracts.DsmReferenceData;
using PRIRONOR.TD.Contracts.Clients.Devices.Impl;
using PRIRONOR.TD.Contracts.Clients.Counters;
using PRIRONOR.TD.Contracts.Clients.Counters.Impl;
using PRIRONOR.TD.Contracts.Clients.Counters.Logging.Impl;
using PRIRONOR.TD.Contracts.Clients.DirectConnectProxy.Impl;
using PRIRONOR.TD.Contracts.Clients.EventLog.Impl;
using PRIRONOR.TD.Contracts.Clients.Tokens.Impl;
using PRIRONOR.TD.Contracts.Counters;
using PRIRONOR.TD.Contracts.Counters.Logging;
using PRIRONOR.TD.Contracts.DsmReferenceData.Impl;
using PRIRONOR.TD.Contracts.Tokens;
using PRIRONOR.TD.Contracts.Tokens.Impl;
using PRIRONOR.TD.Contracts.Clients.Printing.Impl;
using PRIRONOR.TD.Contracts.Clients.Documents.Impl;
using PRIRONOR.TD.Contracts.Printing;
using PRIRONOR.TD.Contracts.Devices;
using PRIRONOR.TD.Contracts.Documents;
using PRIRONOR.TD.Contracts.EventLog;
using Castle.Facilities.TypedFactory;

namespace PRIRONOR.TD.Contracts.Windsor
{
    public static class InstallerExtensions
    {
        /// <summary>
        /// Registers the assignments service client. The factory is a single shared instance, while
        /// IAssignmentsServiceClient is transient. As a result, every Resolve runs CreateClient
        /// again and returns a new client, which the caller should release through the container
        /// once it is done with it.
        /// </summary>
        public static IWindsorContainer InstallAssignmentsServiceClient(
            this IWindsorContainer container,
            bool includeConfigFromAppSettings)
        {
            // The check runs before the container is touched. An extension method can be invoked
            // on a null reference, so without this check the failure would surface later as a
            // NullReferenceException.
            if (container == null)
                throw new ArgumentNullException("container");

            // Every client method installs the shared installer itself. A host that calls only one
            // of these methods still gets the fallback WCF config provider and resource snapshot.
            container.Install(new CommonClientInstaller());

            // The factory is registered under its implementation's default name. Calling this
            // method a second time on the same container would register
            // AssignmentsServiceClientFactory again, which Windsor rejects as a duplicate
            // component.
            container.Register(
                Component.For<IServiceClientFactory<IAssignmentsServiceClient>>()
                         .ImplementedBy<AssignmentsServiceClientFactory>()
                         .LifestyleSingleton(),
                Component.For<IAssignmentsServiceClient>()
                    .UsingFactoryMethod(k => k.Resolve<IServiceClientFactory<IAssignmentsServiceClient>>().CreateClient())
                    .LifestyleTransient()
                );

            // When the flag is false, no IAssignmentsServiceConfig is registered here. The host
            // must then register it itself if anything it resolves needs that config.
            if (includeConfigFromAppSettings)
            {
                container.Register(
                    Component.For<IAssignmentsServiceConfig>()
                             .FromAppSettings()
                             .LifestyleSingleton()
                );
            }

            // Returning the container allows chaining, for example
            // container.InstallAssignmentsServiceClient(true).InstallPrintingServiceClient(false).
            return container;
        }

        /// <summary>
        /// Uses the same pattern as InstallAssignmentsServiceClient for IDirectConnectProxyClient,
        /// with DirectConnectProxyServiceClientFactory producing a new proxy client on each
        /// resolve.
        /// </summary>
        public static IWindsorContainer InstallDirectConnectProxyServiceClient(
            this IWindsorContainer container,
            bool includeConfigFromAppSettings)
        {
            if (container == null)
                throw new ArgumentNullException("container");

            container.Install(new CommonClientInstaller());

            // The lambda resolves the factory by its generic service type. It therefore relies on
            // the singleton registered in the same call, not on any particular implementation
            // name.
            container.Register(
                Component.For<IServiceClientFactory<IDirectConnectProxyClient>>()
                         .ImplementedBy<DirectConnectProxyServiceClientFactory>()
                         .LifestyleSingleton(),
                Component.For<IDirectConnectProxyClient>()
                    .UsingFactoryMethod(k => k.Resolve<IServiceClientFactory<IDirectConnectProxyClient>>().CreateClient())
                    .LifestyleTransient()
                );

            // If the flag is off, IDirectConnectProxyServiceConfig has to come from some other
            // registration.
            if (includeConfigFromAppSettings)
            {
                container.Register(
                    Component.For<IDirectConnectProxyServiceConfig>()
                             .FromAppSettings()
                             .LifestyleSingleton()
                    );
            }

            return container;
        }

        /// <summary>
        /// Registers the DSM reference data client the same way: a singleton
        /// DsmReferenceDataServiceClientFactory plus a transient IDsmReferenceDataServiceClient
        /// that calls CreateClient once per resolve.
        /// </summary>
        public static IWindsorContainer InstallDsmReferenceDataServiceClient(
            this IWindsorContainer container,
            bool includeConfigFromAppSettings)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            container.Install(new CommonClientInstaller());

            container.Register(
                Component.For<IServiceClientFactory<IDsmReferenceDataServiceClient>>()
                    .ImplementedBy<DsmReferenceDataServiceClientFactory>()
                    .LifestyleSingleton(),
                Component.For<IDsmReferenceDataServiceClient>()
                    .UsingFactoryMethod(k => k.Resolve<IServiceClientFactory<IDsmReferenceDataServiceClient>>().CreateClient())
                    .LifestyleTransient()
                );

            // Only IDsmReferenceDataServiceConfig depends on this flag; the factory and client are
            // registered either way.
            if (includeConfigFromAppSettings)
            {
                container.Register(
                    Component.For<IDsmReferenceDataServiceConfig>()
                             .FromAppSettings()
                             .LifestyleSingleton()
                    );
            }

            return container;
        }
        /// <summary>
        /// Registers IDeviceService as a client service. In this registration the service interface
        /// itself is the resolved client, not a separate client interface.
        /// </summary>
        public static IWindsorContainer InstallDeviceServiceClient(
            this IWindsorContainer container,
            bool includeConfigFromAppSettings)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            container.Install(new CommonClientInstaller());

            // Because the client is transient, two components that each take IDeviceService in
            // their constructors receive two distinct clients, each from its own CreateClient
            // call.
            container.Register(
                Component.For<IServiceClientFactory<IDeviceService>>()
                    .ImplementedBy<DeviceServiceClientFactory>()
                    .LifestyleSingleton(),
                Component.For<IDeviceService>()
                    .UsingFactoryMethod(k => k.Resolve<IServiceClientFactory<IDeviceService>>().CreateClient())
                    .LifestyleTransient()
                );

            if (includeConfigFromAppSettings)
            {
                container.Register(
                    Component.For<IDeviceServiceConfig>()
                             .FromAppSettings()
                             .LifestyleSingleton()
                    );
            }

            return container;
        }

        /// <summary>
        /// Unlike the other client methods, this one wires two independent pieces. An
        /// ICounterManager is made by the singleton CounterManagerFactory's CreateManager on every
        /// resolve, and an ICounterLoggingService client comes from its own service client factory.
        /// </summary>
        public static IWindsorContainer InstallCounterServiceClient(
            this IWindsorContainer container,
            bool includeConfigFromAppSettings)
        {
            if (container == null)
                throw new ArgumentNullException("container");

            container.Install(new CommonClientInstaller());

            // Registration order inside this call does not matter to Windsor. Each factory method
            // is only run when its service is resolved, and by then both factories are registered.
            container.Register(
                Component.For<IServiceClientFactory<ICounterLoggingService>>()
                         .ImplementedBy<CounterLoggingServiceClientFactory>()
                         .LifestyleSingleton(),
                Component.For<ICounterManagerFactory>()
                    .ImplementedBy<CounterManagerFactory>()
                    .LifestyleSingleton(),
                Component.For<ICounterManager>()
                         .UsingFactoryMethod(k => k.Resolve<ICounterManagerFactory>().CreateManager())
                         .LifestyleTransient(),
                Component.For<ICounterLoggingService>()
                         .UsingFactoryMethod(k => k.Resolve<IServiceClientFactory<ICounterLoggingService>>().CreateClient())
                         .LifestyleTransient()
                );

            // Both config interfaces are registered together, so with the flag off neither
            // ICounterServiceConfig nor ICounterLoggingServiceConfig comes from here.
            if (includeConfigFromAppSettings)
            {
                container.Register(
                    Component.For<ICounterServiceConfig>()
                             .FromAppSettings()
                             .LifestyleSingleton(),
                    Component.For<ICounterLoggingServiceConfig>()
                             .FromAppSettings()
                             .LifestyleSingleton()
                    );
            }

            return container;
        }

        /// <summary>
        /// Registers the event log client: a singleton EventLogServiceClientFactory plus a
        /// transient IEventLogService created by CreateClient on each resolve.
        /// </summary>
        public static IWindsorContainer InstallEventLogClient(
            this IWindsorContainer container,
            bool includeConfigFromAppSettings)
        {
            if (container == null)
                throw new ArgumentNullException("container");

            container.Install(new CommonClientInstaller());

            container.Register(
                Component.For<IServiceClientFactory<IEventLogService>>()
                         .ImplementedBy<EventLogServiceClientFactory>()
                         .LifestyleSingleton(),
                Component.For<IEventLogService>()
                         .UsingFactoryMethod(k => k.Resolve<IServiceClientFactory<IEventLogService>>().CreateClient())
                         .LifestyleTransient()
                );

            // With the flag off, IEventLogServiceConfig has to come from some other registration.
            if (includeConfigFromAppSettings)
            {
                container.Register(
                    Component.For<IEventLogServiceConfig>()
                             .FromAppSettings()
                             .LifestyleSingleton()
                    );
            }

            return container;
        }

        /// <summary>
        /// Wires validation-token handling for a server process without any remote client. It
        /// registers a token type, two typed factories, two named algorithms, and singleton
        /// fallbacks for the store, the searcher and the configuration. ValidationTokenFacade is
        /// the one non-fallback singleton, so it is the registration that cannot be overridden by
        /// another plain registration without a clash.
        /// </summary>
        public static IWindsorContainer InstallServerValidationTokensManagement(this IWindsorContainer container)
        {
            if (container == null)
                throw new ArgumentNullException("container");

            // Only the server installer runs here, so no IWcfClientConfigProvider is registered
            // unless a client method is also called on the same container.
            container.Install(new CommonServerInstaller());

            // The two algorithm factories are typed factories that Windsor generates, so the
            // TypedFactory facility has to be added to the container before these registrations
            // are resolved. IValidationToken and IValidationTokenSearcher are registered as
            // fallbacks here and again, under their own names, in InstallValidationTokenServiceClient,
            // so a process can install both without a duplicate registration.
            container.Register(
                Component.For<IValidationToken>()
                         .ImplementedBy<BaseValidationToken>()
                         .LifestyleTransient()
                         .IsFallback(),
                Component.For<IValidationTokenFactory>()
                         .AsFactory(),
                Component.For<IValidationTokenAlgorithmFactory>()
                         .AsFactory(),
                Component.For<IValidationTokenAlgorithm>()
                         .ImplementedBy<Sha1ValidationTokenAlgorithm>()
                         .LifestyleSingleton()
                         .Named("SHA1"),
                Component.For<IValidationTokenAlgorithm>()
                         .ImplementedBy<Sha256ValidationTokenAlgorithm>()
                         .LifestyleSingleton()
                         .Named("SHA256"),
                Component.For<IValidationTokenStore>()
                         .ImplementedBy<BaseValidationTokenStore>()
                         .LifestyleSingleton()
                         .IsFallback(),
                Component.For<IValidationTokenSearcher>()
                         .ImplementedBy<BaseValidationTokenSearcher>()
                         .LifestyleSingleton()
                         .IsFallback(),
                Component.For<IValidationTokenConfiguration>()
                         .ImplementedBy<BaseValidationTokenConfiguration>()
                         .LifestyleSingleton()
                         .IsFallback(),
                Component.For<IValidationTokenFacade>()
                         .ImplementedBy<ValidationTokenFacade>()
                         .LifestyleSingleton()
                );

             // Returned for chaining like the client methods; this method takes no config flag
             // because it registers no config from app settings.
             return container;
        }

        /// <summary>
        /// This is the client-side counterpart of InstallServerValidationTokensManagement. It
        /// registers the remote IValidationTokenService plus local token, token-factory and
        /// searcher components, but no algorithms, store, configuration or facade. Those must come
        /// from the server method or from elsewhere if the searcher or tokens need them.
        /// </summary>
        public static IWindsorContainer InstallValidationTokenServiceClient(
            this IWindsorContainer container,
            bool includeConfigFromAppSettings)
        {
            if (container == null)
                throw new ArgumentNullException("container");

            container.Install(new CommonClientInstaller());

            // IValidationTokenFactory is again registered with AsFactory, so the TypedFactory
            // facility must also be on the container before this factory is resolved. The two
            // IAlgorithm names in the server method have no counterpart here.
            container.Register(
                Component.For<IServiceClientFactory<IValidationTokenService>>()
                         .ImplementedBy<ValidationTokenServiceClientFactory>()
                         .LifestyleSingleton(),
                Component.For<IValidationToken>()
                         .ImplementedBy<BaseValidationToken>()
                         .LifestyleTransient()
                         .Named("ValidationTokenServiceClient.IValidationToken")
                         .IsFallback(),
                Component.For<IValidationTokenFactory>()
                         .Named("ValidationTokenServiceClient.IValidationTokenFactory")
                         .AsFactory(),
                Component.For<IValidationTokenSearcher>()
                         .ImplementedBy<BaseValidationTokenSearcher>()
                         .LifestyleSingleton()
                         .Named("ValidationTokenServiceClient.IValidationTokenSearcher")
                         .IsFallback(),
                Component.For<IValidationTokenService>()
                         .UsingFactoryMethod(k => k.Resolve<IServiceClientFactory<IValidationTokenService>>().CreateClient())
                         .LifestyleTransient()
                );

            // Only IValidationTokenServiceConfig depends on the flag; the token components above
            // are registered regardless.
            if (includeConfigFromAppSettings)
            {
                container.Register(
                    Component.For<IValidationTokenServiceConfig>()
                             .FromAppSettings()
                             .LifestyleSingleton()
                    );
            }

            return container;
        }

        /// <summary>
        /// Registers the printing service client as a singleton PrintingServiceClientFactory plus a
        /// transient IPrintingService, with one CreateClient call per resolve.
        /// </summary>
        public static IWindsorContainer InstallPrintingServiceClient(
            this IWindsorContainer container,
            bool includeConfigFromAppSettings)
        {
            if (container == null)
                throw new ArgumentNullException("container");

            container.Install(new CommonClientInstaller());

            container.Register(
                Component.For<IServiceClientFactory<IPrintingService>>()
                         .ImplementedBy<PrintingServiceClientFactory>()
                         .LifestyleSingleton(),
                Component.For<IPrintingService>()
                         .UsingFactoryMethod(k => k.Resolve<IServiceClientFactory<IPrintingService>>().CreateClient())
                         .LifestyleTransient()
                );

            // With the flag off, IPrintingServiceConfig has to come from some other registration.
            if (includeConfigFromAppSettings)
            {
                container.Register(
                    Component.For<IPrintingServiceConfig>()
                             .FromAppSettings()
                             .LifestyleSingleton()
                    );
            }

            return container;
        }

        /// <summary>
        /// Registers the document repository client. The resolved service is
        /// IServiceDocumentRepositoryService, while the config interface is
        /// IDocumentRepositoryServiceConfig; the two names do not follow the same pattern.
        /// </summary>
        public static IWindsorContainer InstallDocumentRepositoryServiceClient(
            this IWindsorContainer container,
            bool includeConfigFromAppSettings)
        {
            if (container == null)
                throw new ArgumentNullException("container");

            container.Install(new CommonClientInstaller());

            // Like every other client here, the factory is resolved from the kernel inside the
            // lambda on each resolve rather than captured at registration, so a later override of
            // the factory registration is still honoured.
            container.Register(
                Component.For<IServiceClientFactory<IServiceDocumentRepositoryService>>()
                    .ImplementedBy<DocumentRepositoryServiceClientFactory>()
                    .LifestyleSingleton(),
                Component.For<IServiceDocumentRepositoryService>()
                    .UsingFactoryMethod(
                        k => k.Resolve<IServiceClientFactory<IServiceDocumentRepositoryService>>().CreateClient())
                    .LifestyleTransient()
                );

            // When the flag is false, IDocumentRepositoryServiceConfig is not registered by this
            // method.
            if (includeConfigFromAppSettings)
            {
                container.Register(
                    Component.For<IDocumentRepositoryServiceConfig>()
                             .FromAppSettings()
                             .LifestyleSingleton()
                    );
            }

            // Returning the container lets this call end a chain of Install* calls on the same
            // container.
            return container;
        }
    }
}
