/*
 * Registers the client's services with a Castle Windsor container: a typed factory for clients, a
 * new client on each resolution, and one shared instance each of the archive manager, download
 * helper and package id factory.
 */
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.PDR.Client.Impl;

namespace PRIRONOR.PDR.Client.Windsor
{
    public class RootInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // AsFactory needs the typed factory facility to be added to the container before this
            // registration runs.
            container.Register(
                Component.For<IPdrClientFactory>().AsFactory(),
                Component.For<IPdrClient>().ImplementedBy<PdrClient>().LifestyleTransient(),
                Component.For<ICompressedFileManager>().ImplementedBy<SevenZipFileManager>().LifestyleSingleton(),
                Component.For<IPackageDownloadHelper>().ImplementedBy<PackageDownloadHelper>().LifestyleSingleton(),
                Component.For<IPackageIdFactory>().ImplementedBy<HttpPackageIdFactory>().LifestyleSingleton());
        }
    }
}
