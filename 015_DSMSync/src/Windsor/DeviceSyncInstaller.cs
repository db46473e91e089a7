/*
 * Registers DeviceSyncService as the implementation of IDeviceSyncService in the Windsor
 * container. LifestyleSingleton makes the container create one instance and return that same
 * instance on every resolve.
 */
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using PRIRONOR.CastleWindsor.Extensions;
using DSMSync.Processes.Data;
using Castle.MicroKernel.SubSystems.Configuration;

namespace DSMSync.Windsor
{
    public class DeviceSyncInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                Component.For<IDeviceSyncService>().ImplementedBy<DeviceSyncService>().LifestyleSingleton()
             );
        }
    }
}
