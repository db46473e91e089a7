using DSMUtilities.Config;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using VALTEMEX.Data.Core;
using PRIRONOR.CastleWindsor.Extensions;

namespace BELDAVIK.Utilities.Windsor
{
  public class UtilitiesRootInstaller: SafeWindsorInstaller {
    
    /// <summary>
    /// Reached through SafeWindsorInstaller; whatever that base adds around installation is not
    /// shown here.
    /// </summary>
    protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
    {
      container.Register(
        Component.For<IDataConfigurationReader>().ImplementedBy<UtilitiesDataConfigurationReader>().LifestyleSingleton()
      );
    }
  }
}
