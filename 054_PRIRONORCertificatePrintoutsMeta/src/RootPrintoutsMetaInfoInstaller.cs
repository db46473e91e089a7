/*
 * Registers the printout metadata services in a Windsor container, after first calling the
 * RegisterCertificatesMetadata extension on it. All six registrations use the singleton lifestyle,
 * so each service resolves to one shared instance per container.
 */
using System;

using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;

using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Metadata.Windsor;
using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Windsor
{
    public class RootPrintoutsMetaInfoInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            // RegisterCertificatesMetadata runs first, and Register is called on its result, so
            // both sets of components end up in one container.
            container
                .RegisterCertificatesMetadata()
                .Register(
                    Component.For<IManifestReader>()
                        .ImplementedBy<ManifestReaderManager>()
                        .IsDefault()
                        .LifestyleSingleton(),
                    Component.For<IManifestReaderFactory>()
                        .ImplementedBy<ManifestReaderFactory>()
                        .LifestyleSingleton(),
                    Component.For<IPackagesInfoRepository>()
                        .ImplementedBy<PackagesInfoRepository>()
                        .LifestyleSingleton(),
                    Component.For<
                            ICertPrintoutDefinitionProvider,
                            ICertPrintoutDefinitionManager>()
                        .ImplementedBy<CertPrintoutDefinitionCache>()
                        .LifestyleSingleton(),
                    Component.For<ICertPrintoutDefinitionsReader>()
                        .ImplementedBy<CertPrintoutDefinitionsReader>()
                        .LifestyleSingleton(),
                    Component.For<IPrintoutInfoProvider>()
                        .ImplementedBy<PrintoutInfoProvider>()
                        .LifestyleSingleton()
                );
        }
    }
}
