/*
 * Registers EnvironmentalFactorSyncService as the implementation of
 * IEnvironmentalFactorSyncService in the Windsor container. As a singleton, one instance is
 * created and handed to every component that resolves this interface.
 */
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using PRIRONOR.CastleWindsor.Extensions;
using DSMSync.Processes.EnvironmentalFactors;
using Castle.MicroKernel.SubSystems.Configuration;

namespace DSMSync.Windsor
{
    public class EnvironmentalFactorDownloadProcessInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                Component.For<IEnvironmentalFactorSyncService>().ImplementedBy<EnvironmentalFactorSyncService>().LifestyleSingleton()
             );
        }
    }
}
