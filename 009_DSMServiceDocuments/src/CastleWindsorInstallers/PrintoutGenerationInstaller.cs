/*
 * Registers the printout generation services with Windsor in three passes. The first pass covers
 * data preparation, data file readers and report config. The second covers the printouts manager,
 * the Crystal and Printly generators and preview generators, their factories, the writers and the
 * managers. The third covers every request validator class found in this assembly. Components with
 * no lifestyle given get Windsor's default singleton lifestyle. ReportsFileManager and
 * ServiceEventsManager are transient, so each resolve builds a new one.
 */
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using DSMServiceDocuments.DocumentGeneration;
using DSMServiceDocuments.DocumentGeneration.V2;
using DSMServiceDocuments.DocumentGeneration.V2.Impl;
using DSMServiceDocuments.DocumentGeneration.V2.Impl.Generators;
using DSMServiceDocuments.DocumentGeneration.V2.Impl.Preview;
using DSMServiceDocuments.DocumentGeneration.V2.Impl.ReportsFileManager;

namespace DSMServiceDocuments.CastleWindsorInstallers
{
    public class PrintoutGenerationInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container
                        , IConfigurationStore store)
        {
            // These services are resolved by interface only, so swapping an implementation means
            // changing just its ImplementedBy type here.
            container.Register(Component.For<IDocumentDataPreparationService>().ImplementedBy<DocumentDataPreparationService>(),
                Component.For<IDocumentDataFileReaderProvider>().ImplementedBy<DocumentDataFileReaderProvider>(),
                Component.For<IReportConfigProvider>().ImplementedBy<ReportConfigProvider>(),
                // DocGenFixService is built into DocGenerator.Core (it runs the DocGenerator's view
                // models), so it is found by name when a DocGenerator document first needs it.
                Component.For<IDocGenFixService>().UsingFactoryMethod(() => (IDocGenFixService)System.Activator.CreateInstance(
                    System.Type.GetType("DSMServiceDocuments.DocumentGeneration.V2.Impl.DocGenFixService, DocGenerator.Core", true)))
                );

            // Each Crystal and Printly generator is registered under the shared interface and
            // under its own concrete type, so callers can ask for a specific one by class. A plain
            // IDocumentGenerator resolve gets the first registered, Crystal.
            // IReportsFileManagerFactory has no class: AsFactory makes Windsor generate it through
            // the typed factory facility, which must already be added to the container.
            container.Register(Component.For<IPrintoutsManager>().ImplementedBy<PrintoutsManager>(),
                Component.For<IDocumentGenerator, CrystalDocumentGenerator>().ImplementedBy<CrystalDocumentGenerator>(),
                Component.For<IDocumentGenerator, PrintlyDocumentGenerator>().ImplementedBy<PrintlyDocumentGenerator>(),
                Component.For<IDocumentPreviewGenerator, CrystalDocumentPreviewGenerator>().ImplementedBy<CrystalDocumentPreviewGenerator>(),
                Component.For<IDocumentPreviewGenerator, PrintlyDocumentPreviewGenerator>().ImplementedBy<PrintlyDocumentPreviewGenerator>(),
                Component.For<IDocumentGeneratorFactory>().ImplementedBy<DocumentGeneratorFactory>(),
                Component.For<IDocumentPreviewGeneratorFactory>().ImplementedBy<DocumentPreviewGeneratorFactory>(),
                Component.For<IPrintoutDataFileWriter>().ImplementedBy<PrintoutDataFileWriter>(),
                Component.For<IReportsFileManager>().ImplementedBy<ReportsFileManager>().LifestyleTransient(),
                Component.For<IReportsFileManagerFactory>().AsFactory(),
                Component.For<IServiceEventsManager>().ImplementedBy<ServiceEventsManager>().LifestyleTransient(),
                Component.For<IServiceDocumentQueueWriter>().ImplementedBy<ServiceDocumentQueueWriter>(),
                Component.For<ICertificateLanguageRetriever>().ImplementedBy<CertificateLanguageRetriever>().LifestyleSingleton(),
                Component.For<IStiPathsProvider>().ImplementedBy<StiPathsProvider>().LifestyleSingleton());

            // WithServiceBase registers each validator under the closed IRequestValidator<T> it
            // implements, so a validator for a request type is resolved as IRequestValidator of
            // that type.
            container.Register(
                Classes
                    .FromThisAssembly()
                    .BasedOn(typeof(IRequestValidator<>))
                    .WithServiceBase()
                    .LifestyleSingleton());
        }
    }
}
