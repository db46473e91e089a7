using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using DSMSync.Processes.TechSurvey;
using PRIRONOR.CastleWindsor.Extensions;

namespace DSMSync.Windsor
{
    public class TechSurveyDownloadProcessInstaller : SafeWindsorInstaller
    {
        /// <summary>
        /// Registers the survey service used by the tech survey download processes.
        /// </summary>
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            // Singleton, so the gateway Uri captured in the SurveyService constructor stays fixed
            // for the container's lifetime.
            container.Register(
                Component.For<ISurveyService>().ImplementedBy<SurveyService>()
                .LifestyleSingleton()
            );
        }
    }
}
