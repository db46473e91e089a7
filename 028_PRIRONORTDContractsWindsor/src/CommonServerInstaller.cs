using Castle.MicroKernel.Registration;
using PRIRONOR.CastleWindsor.Extensions;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.TD.Contracts.Tokens;
using PRIRONOR.TD.Contracts.Tokens.Impl;
using PRIRONOR.ValueMap.Windsor;

namespace PRIRONOR.TD.Contracts.Windsor
{
    /// <summary>
    /// This is intended to be used for bootstrapping all servers that need to interact with the
    /// service contracts.
    /// </summary>
    public class CommonServerInstaller : SafeWindsorInstaller
    {
        /// <summary>
        /// Only the snapshot part is shared on the server side. Servers get no WCF client config
        /// provider, because they do not create client proxies.
        /// </summary>
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            // The snapshot is an open generic, so one registration covers every
            // IResourceSnapshot<T>. IsFallback lets a host swap in a non-memory store without
            // removing this one.
            container.EnableTypeMapping()
                .Register(
                    Component.For(typeof (IResourceSnapshot<>))
                             .ImplementedBy(typeof (InMemorySnapshot<>))
                             .LifestyleSingleton()
                             .IsFallback()
                );
        }
    }
}
