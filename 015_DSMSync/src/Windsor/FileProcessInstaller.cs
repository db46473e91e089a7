/*
 * Registers DocumentUploadAddressProvider as the implementation of IDocumentUploadAddressProvider
 * in the Windsor container. As a singleton, one instance is created and handed to every component
 * that resolves this interface.
 */
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using DSMServiceDocuments.DocumentTransfer;
using DSMSync.Processes.File;
using PRIRONOR.CastleWindsor.Extensions;
using Castle.MicroKernel.SubSystems.Configuration;

namespace DSMSync.Windsor
{
    public class FileProcessInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                Component.For<IDocumentUploadAddressProvider>().ImplementedBy<DocumentUploadAddressProvider>().LifestyleSingleton()
             );
        }
    }
}
