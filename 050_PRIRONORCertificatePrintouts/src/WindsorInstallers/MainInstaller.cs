/*
 * Wires up the certificate printout services. It runs the installers from the metadata assembly,
 * binds both settings interfaces to application settings, picks a cache decorator for the bridge
 * handler, then registers the logger, resolver factory, process manager and bridge handler. The
 * settings must be registered before InstallBridgeBrokerCache, which resolves them. The cache
 * decorator is registered before PrintoutBridgeHandler, so it is the default
 * IPrintoutBridgeHandler.
 */
using System;
using Castle.Core.Logging;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.CastleWindsor.Extensions.Config;
using PRIRONOR.CertificatePrintouts.Bridge;
using PRIRONOR.CertificatePrintouts.Impl.Bridge.LowMem;
using PRIRONOR.CertificatePrintouts.Impl.Bridge.MemCache;
using PRIRONOR.CertificatePrintouts.Common.CastleWindsor;
using PRIRONOR.CertificatePrintouts.Common.Config;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.Config;
using PRIRONOR.CertificatePrintouts.Impl;
using PRIRONOR.CertificatePrintouts.Impl.Bridge;
using PRIRONOR.CertificatePrintouts.Impl.Generating;
using PRIRONOR.CertificatePrintouts.Impl.Logging;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using PRIRONOR.CertificatePrintouts.MetaInfo.Windsor;
using PRIRONOR.Certificates.Metadata;

namespace PRIRONOR.CertificatePrintouts.WindsorInstallers
{
    public class MainInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            // Runs the installers found in the assembly that contains CertificateLanguage, then
            // the printout metadata installer.
            container.Install(Castle.Windsor.Installer.FromAssembly.Containing<CertificateLanguage>())
                .InstallPrintoutsMetaData();

            container
                .Register(
                    Component
                        .For<IPrintoutDefinitionSettings>()
                        .FromAppSettings<IPrintoutDefinitionSettings>()
                )
                .Register(
                    Component
                        .For<IPrintoutSettings>()
                        .ImplementedBy<Common.Facade.BasePrintoutSettings>()
                        .FromAppSettings<IPrintoutSettings>()
                );

            InstallBridgeBrokerCache(container);

            // Transient, so each consumer gets its own named logger.
            container.Register(
                Component.For<INamedLogger>()
                    .ImplementedBy<NamedLogger>()
                    .LifestyleTransient()
            );

            // The process manager and bridge handler are singletons shared by every consumer; the
            // resolver factory is a typed factory.
            container.Register(
                //Factories
                Component.For<IResolverFactory>().AsFactory(),

                //Implementation Classes
                Component.For<ICertPrintoutProcessManager>().ImplementedBy<CertPrintoutProcessManager>().LifestyleSingleton(),

                Component.For<IPrintoutBridgeHandler>().ImplementedBy<PrintoutBridgeHandler>().LifestyleSingleton()
            );
        }

        /// <summary>
        /// Resolves the definition settings to choose the cache. A 64-bit process with CacheEnabled
        /// true or unset gets the memory-cache decorator, while a 32-bit process, or CacheEnabled
        /// false, gets the low-memory decorator. For example, CacheEnabled null in a 64-bit process
        /// counts as true and selects MemCache.
        /// </summary>
        private static void InstallBridgeBrokerCache(IWindsorContainer container)
        {
            var printoutDefinitionSettings = container.Resolve<IPrintoutDefinitionSettings>();
            if (Environment.Is64BitProcess && (printoutDefinitionSettings.CacheEnabled ?? true))
            {
                container.Register(
                    Component.For<IPrintoutBridgeHandler>().ImplementedBy<MemCachePrintoutBridgeHandlerCacheDecorator>().LifestyleSingleton()
                );
            }
            else
            {
                container.Register(
                    Component.For<IPrintoutBridgeHandler>().ImplementedBy<LowMemPrintoutBridgeHandlerCacheDecorator>().LifestyleSingleton()
                );
            }
        }
    }
}
