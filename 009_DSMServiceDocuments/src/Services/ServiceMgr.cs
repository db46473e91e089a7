using System;
using System.ServiceModel;
using DSMServiceDocuments.DSMDocumentService;
using DSMUtilities;

namespace DSMServiceDocuments.Services
{
    /// <summary>
    /// Access to the DSM server's services that the service documents use. A new client is made on
    /// each access, at the DSM server address of the current user (direct or indirect technician).
    /// </summary>
    public static class ServiceMgr
    {
        private const string ServiceDocumentServiceName = "ServiceDocumentService.svc";

        public static IServiceDocumentService ServiceDocumentService
        {
            get
            {
                var baseAddress = new Uri(Utilities.ConfigurationData.GetDsmServerWebServiceBaseAddress(Utilities.IsDirectUser()));
                var binding = new BasicHttpBinding(baseAddress.Scheme == Uri.UriSchemeHttps ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None)
                {
                    MaxReceivedMessageSize = int.MaxValue,
                    ReaderQuotas = { MaxArrayLength = int.MaxValue, MaxStringContentLength = int.MaxValue }
                };
                return new ServiceDocumentServiceClient(binding, new EndpointAddress(new Uri(baseAddress, ServiceDocumentServiceName)));
            }
        }
    }
}
