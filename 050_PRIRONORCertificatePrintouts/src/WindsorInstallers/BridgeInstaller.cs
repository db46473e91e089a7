/*
 * Registers the bridge resolver as a typed factory, together with the bridge broker
 * implementations, as transient components in the container.
 */
using System;
using Castle.Core.Logging;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.CertificatePrintouts.Impl;
using PRIRONOR.CertificatePrintouts.Impl.Logging;
using PRIRONOR.CertificatePrintouts.PrintoutContract;

namespace PRIRONOR.CertificatePrintouts.WindsorInstallers
{
    public class BridgeInstaller: SafeWindsorInstaller
    {
        /// <summary>
        /// A null container is rejected before anything is registered.
        /// </summary>
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            // The unnamed lock decorator comes first, which makes it Windsor's default
            // IBridgeBroker. The other brokers are named by contract version, and both 4.1.0 and
            // 4.0.0 map to the version 4 broker. Transient lifestyle gives every resolve a new
            // broker.
            container.Register(
                Component.For<IPrintoutBridgeResolver>()
                    .AsFactory(new ByNameTypedFactoryComponentSelector()),
                Component.For<IBridgeBroker>()
                    .ImplementedBy<BridgeBrokerLockDecorator>()
                    .LifestyleTransient(),
                Component.For<IBridgeBroker>()
                    .ImplementedBy<PrintoutContract.V2.BridgeBroker>()
                    .Named("2.2.0")
                    .LifestyleTransient(),
                Component.For<IBridgeBroker>()
                    .ImplementedBy<PrintoutContract.V3.BridgeBroker>()
                    .Named("3.0.0")
                    .LifestyleTransient(),
                Component.For<IBridgeBroker>()
                    .ImplementedBy<PrintoutContract.V4.BridgeBroker>()
                    .Named("4.1.0")
                    .LifestyleTransient(),
                Component.For<IBridgeBroker>()
                    .ImplementedBy<PrintoutContract.V4.BridgeBroker>()
                    .Named("4.0.0")
                    .LifestyleTransient()
            );
        }
    }
}
