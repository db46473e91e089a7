using DocGenerator.Core.Service.Clients;
using DocGenerator.Core.Service.Processess;

namespace DocGenerator.Core.Service
{
    /// <summary>
    /// Creates a new ARM or Utilities client on each call, at the addresses the application configuration gives.
    /// </summary>
    internal class ServiceClientFactory : IServiceClientFactory
    {
        private readonly IApplicationConfigurationProcess _appConfigAccess;

        public ServiceClientFactory(IApplicationConfigurationProcess appConfigAccess)
        {
            _appConfigAccess = appConfigAccess;
        }

        public IArmServiceClient GetArmServiceClient()
        {
            return new ArmServiceClient(_appConfigAccess);
        }

        public IUtilitiesServiceClient GetUtilitiesServiceClient()
        {
            return new UtilitiesServiceClient(_appConfigAccess);
        }
    }
}
