using DSMSync.Processes.StiPrintoutDefinition;
using PRIRONOR.CastleWindsor.Extensions;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.PDR.Client;

namespace DSMSync.Windsor
{
    /// <summary>
    /// Installs all needed components for a Sti Printout Definitions syncronization process
    /// </summary>
    public class StiPrintoutDefDownloadProcessInstaller : SafeWindsorInstaller
    {
        /// <summary>
        /// Registers the gateway PDR client components and the printout definition downloader.
        /// </summary>
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            //Install Gateway PDR client
            container.Install(Castle.Windsor.Installer.FromAssembly.Containing<IPdrClient>());

            // The downloader is transient, so each sync run resolves its own instance.
            container.Register(
                Component.For<IStiPrintoutDefDownloader>().ImplementedBy<StiPrintoutDefDownloader>()
                .LifestyleTransient(),
                Component.For<IPdrAddressProvider>().ImplementedBy<PdrAddressProvider>().LifestyleSingleton()
            );
        }
    }
}
