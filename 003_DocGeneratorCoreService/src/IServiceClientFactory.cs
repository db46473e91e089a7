/*
 * Declares how callers obtain the ARM and utilities service clients.
 */
using DocGenerator.Core.Service.Clients;

namespace DocGenerator.Core.Service
{
    public interface IServiceClientFactory
    {
        IArmServiceClient GetArmServiceClient();
		 
        IUtilitiesServiceClient GetUtilitiesServiceClient();
    }
}
