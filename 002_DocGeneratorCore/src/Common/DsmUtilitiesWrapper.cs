/*
 * Each member opens a fresh utilities service client from the factory, makes one call on it, and
 * disposes it through `using` before returning. Nothing is cached, so every method call and every
 * property read is a separate service round trip. The methods read attributes of a technician, the
 * current user name, and the local data and configuration folders.
 */
using DocGenerator.Core.Service;
using DocGenerator.Core.Service.Clients;
using DocGenerator.Core.Service.UtilitiesService;

namespace DocGenerator.Core.Common
{
    public class DsmUtilitiesWrapper : IDsmUtilitiesWrapper
    {
        private readonly IServiceClientFactory _factory;

        public DsmUtilitiesWrapper(IServiceClientFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// The service takes `serviceTool` as its second argument, unlike this method's parameter
        /// order. When it is omitted, it defaults to `DocGenerator`.
        /// </summary>
        public string GetUserServiceToolAttribute(string technicianNumber, string viewName, string attributeName, ServiceTools serviceTool = ServiceTools.DocGenerator)
        {
            using (var serviceClient = _factory.GetUtilitiesServiceClient())
            {
                return serviceClient.Service.GetViewAttributeFromDrm(technicianNumber, serviceTool, viewName, attributeName);
            }
        }

        public string GetDsmUserName()
        {
            using (var serviceClient = _factory.GetUtilitiesServiceClient())
            {
                return serviceClient.Service.GetDsmUserName();
            }
        }

        public string GetUserAttributeFromDrm(string technicianNumber, string attributeName)
        {
            using (var serviceClient = _factory.GetUtilitiesServiceClient())
            {
                return serviceClient.Service.GetUserAttributeFromDrm(technicianNumber, attributeName);
            }
        }

        public string LocalUserAppDataPath
        {
            get
            {
                using (var serviceClient = _factory.GetUtilitiesServiceClient())
                {
                    return serviceClient.Service.GetLocalUserAppDataPath();
                }
            }
        }

        public string LocalUserAppDataConfigPath
        {
            get
            {
                using (var serviceClient = _factory.GetUtilitiesServiceClient())
                {
                    return serviceClient.Service.GetLocalUserAppDataConfigPath();
                }
            }
        }

        public string LocalUserAppDataSetupPath
        {
            get
            {
                using (var serviceClient = _factory.GetUtilitiesServiceClient())
                {
                    return serviceClient.Service.GetLocalUserAppDataSetupPath();
                }
            }
        }

        public string LocalDataRootPath
        {
            get
            {
                using (var serviceClient = _factory.GetUtilitiesServiceClient())
                {
                    return serviceClient.Service.GetLocalDataRootPath();
                }
            }
        }
    }
}
