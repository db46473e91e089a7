using System.Net.Http;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using DSMSync.Utilities;
using MediatR;
using PRIRONOR.CastleWindsor.Extensions;

namespace DSMSync.Windsor
{
    /// <summary>
    /// Registers the MediatR request and notification handlers found in this assembly, plus the
    /// HttpClient they use.
    /// </summary>
    public class MainInstaller : SafeWindsorInstaller
    {
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            // Handlers are transient, so each resolve gets a new instance and no handler state is
            // shared between requests.
            container.Register(
                Classes.FromThisAssembly().BasedOn(typeof(IRequestHandler<>)).WithServiceAllInterfaces().LifestyleTransient(),
                Classes.FromThisAssembly().BasedOn(typeof(IRequestHandler<,>)).WithServiceAllInterfaces().LifestyleTransient(),
                Classes.FromThisAssembly().BasedOn(typeof(INotificationHandler<>)).WithServiceBase().LifestyleTransient(),
                Component.For<IGatewayAddressProvider>().ImplementedBy<GatewayAddressProvider>().LifestyleSingleton(),
                Component.For<HttpClient>().UsingFactoryMethod(
                    (kernel, ctx) =>
                    {
                        // The base address is read from the gateway provider when this factory
                        // runs, so direct and DMZ users get different endpoints.
                        return new HttpClient()
                        {
                            BaseAddress = kernel.Resolve<IGatewayAddressProvider>().GetGatewayServiceUri()
                        };
                    })
            );
        }
    }

}
