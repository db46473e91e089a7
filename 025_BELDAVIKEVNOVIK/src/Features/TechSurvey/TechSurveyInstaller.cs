/*
 * Registers TechSurveyRepository with the Windsor container, so that anything resolving
 * ITechSurveyRepository gets a TechSurveyRepository under Windsor's default lifestyle.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;

namespace BELDAVIK.EVNOVIK.Features.TechSurvey
{
    public class TechSurveyInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(Component.For<ITechSurveyRepository>().
                ImplementedBy<TechSurveyRepository>());
        }
    }
}
