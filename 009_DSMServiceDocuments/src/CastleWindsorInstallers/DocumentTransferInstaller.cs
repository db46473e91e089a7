/*
 * Registers the upload service and the upload session id provider in the Windsor container, both
 * as singletons.
 */
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using DSMServiceDocuments.DocumentTransfer.Upload;
using DSMServiceDocuments.DocumentTransfer.Session;

namespace DSMServiceDocuments.CastleWindsorInstallers
{
    public class DocumentTransferInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // UploadSessionIdProvider is one component exposed under both ISessionIdProvider and
            // ISessionId, so with the singleton lifestyle both interfaces resolve to the same
            // shared instance.
            container.Register(
                Component.For<IDocumentUploadService>().ImplementedBy<DocumentUploadService>().LifestyleSingleton(),
                Component.For<ISessionIdProvider, ISessionId>().ImplementedBy<UploadSessionIdProvider>().LifestyleSingleton()
            );
        }
    }
}
