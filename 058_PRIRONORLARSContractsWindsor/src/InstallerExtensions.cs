namespace PRIRONOR.LARS.Contracts.Windsor
{
    using Castle.MicroKernel.Registration;
    using Castle.Windsor;
    using PRIRONOR.LARS.Contracts.Clients;
    using PRIRONOR.LARS.Contracts.Clients.Config;
    using PRIRONOR.LARS.Contracts.Clients.DirectConnect;
    using PRIRONOR.LARS.Contracts.Clients.DirectConnect.Impl;
    using System;

    public static class InstallerExtensions
    {
        /// <summary>
        /// Registers clients in the Windsor container for use by your consuming application.
        /// </summary>
        /// <param name="container">Your consuming application, referenced via the IWindsorContainer reference that you have stashed somewhere.</param>
        /// <example>
        /// <code lang="cs">
        /// var container = new WindsorContainer();
        /// 
        /// container.Install(
        ///     new YourOtherIoCInstaller(),
        ///     new AnotherIoCInstaller(),
        ///     Windsor.InstallerExtensions.InstallLarsDirectConnectClient(
        ///             new LarsDirectConnectServiceConfig
        ///             {
        ///                 BaseUrl = "https://webservices.example",
        ///                 SubscriberId = "YOUR ID",
        ///                 Password = "YOUR PASSWORD",
        ///                 ProviderCode = "YOUR PROVIDER CODE"
        ///             }
        ///         )
        ///     );
        /// 
        /// var client = container.Resolve&lt;ILarsDirectConnectClient&gt;();
        /// </code>
        /// </example>
        public static IWindsorContainer InstallLarsDirectConnectClient(this IWindsorContainer container, ILarsDirectConnectServiceConfig config=null)
        {
            // Checked first so nothing is registered when the container is missing.
            if (container == null)
                throw new ArgumentNullException("container");
			
            // The factory is a singleton so every resolve shares one instance, while the client is
            // transient, so each Resolve call runs CreateClient and returns a new client; callers
            // must not expect the same client twice.
            container.Register(
                Component.For<ILarsServiceClientFactory<ILarsDirectConnectClient>>().ImplementedBy<LarsDirectConnectClientFactory>().LifestyleSingleton(),
				Component.For<ILarsDirectConnectClient>()
					.UsingFactoryMethod(k => k.Resolve<ILarsServiceClientFactory<ILarsDirectConnectClient>>().CreateClient())
					.LifestyleTransient()
            );

            // A null config registers nothing here, so ILarsDirectConnectServiceConfig must come
            // from another registration if anything needs it; calling this twice with a config
            // registers the same service twice.
            if (config != null)
                container.Register(Component.For<ILarsDirectConnectServiceConfig>().Instance(config));

            // Returning the container lets calls be chained.
            return container;
        }
    }
}
