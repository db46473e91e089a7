using DocGenerator.Core.Service.Clients;
using DocGenerator.Core.Service.Processess;
using VALTEMEX.Core;

namespace DocGenerator.Core.Service
{
    /// <summary>
    /// Maps the service access interfaces of this assembly to their implementations; a client resolved
    /// directly is a new one each time, which the caller disposes.
    /// </summary>
    public class ServiceRegistry : IRegistry
    {
        public void Register(IContainer container)
        {
            container.Register<IApplicationConfigurationProcess, ApplicationConfigurationProcess>(true);
            container.Register<IServiceClientFactory, ServiceClientFactory>(true);
            container.Register<IArmServiceClient, ArmServiceClient>(false);
            container.Register<IUtilitiesServiceClient, UtilitiesServiceClient>(false);
        }
    }
}
