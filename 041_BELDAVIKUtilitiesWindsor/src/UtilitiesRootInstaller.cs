/*
 * Registers UtilitiesDataConfigurationReader with a Windsor container as the component resolved
 * for IDataConfigurationReader.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using DSMUtilities.Config;
using VALTEMEX.Data.Core;
using PRIRONOR.CastleWindsor.Extensions;
using System.Security.Cryptography;

namespace BELDAVIK.Utilities.Windsor
{
    public class UtilitiesRootInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            // With the singleton lifestyle, the container creates one reader and gives that same
            // instance to every consumer that resolves IDataConfigurationReader.
            container.Register(Component.For<IDataConfigurationReader>().ImplementedBy<UtilitiesDataConfigurationReader>().LifestyleSingleton());
        }
    }
}
