using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;

namespace PRIRONOR.ValueMap.Windsor
{
    /// <summary>
    /// Installs the value map support (<see cref="WindsorExtensions.EnableTypeMapping"/>); safe to run more than once.
    /// </summary>
    public class RootInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            container.EnableTypeMapping();
        }
    }
}
