/*
 * Registers, as fallbacks, the shared components that every client installer in
 * InstallerExtensions relies on: a singleton IWcfClientConfigProvider and an open-generic
 * singleton IResourceSnapshot<> backed by InMemorySnapshot<>. Because both are fallbacks, any
 * non-fallback registration of the same service takes precedence.
 */
using Castle.MicroKernel.Registration;
using PRIRONOR.CastleWindsor.Extensions;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.TD.Contracts.Clients;
using PRIRONOR.TD.Contracts.Tokens;
using PRIRONOR.TD.Contracts.Tokens.Impl;
using PRIRONOR.ValueMap.Windsor;

namespace PRIRONOR.TD.Contracts.Windsor
{
    /// <summary>
    /// This is intended to be used for bootstrapping all clients that need to interact with the
    /// service contracts.
    /// </summary>
    public class CommonClientInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            // The snapshot is given an explicit name so that it does not clash with
            // CommonServerInstaller, which registers the same implementation under Windsor's
            // default name; without it, installing both on one container would be rejected as a
            // duplicate.
            container.EnableTypeMapping()
                .Register(
                    Component.For<IWcfClientConfigProvider>()
                             .ImplementedBy<WcfClientConfigProvider>()
                             .LifestyleSingleton()
                             .IsFallback(),
                    Component.For(typeof (IResourceSnapshot<>))
                             .ImplementedBy(typeof (InMemorySnapshot<>))
                             .LifestyleSingleton()
                             .Named("CommonClientInstaller.IResourceSnapshot")
                             .IsFallback()
                );
        }
    }
}
