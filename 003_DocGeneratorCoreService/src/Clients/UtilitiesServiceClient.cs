/*
 * Builds a WCF client for the utilities service and exposes it through the Service property. The
 * constructor reads the endpoint from IApplicationConfigurationProcess.UtilitiesServiceUri and
 * uses the same BasicHttpBinding settings as the ARM client. It creates the generated client and
 * hands it to a ServiceProxyHelper. Callers use that helper's proxy and dispose of it through this
 * class.
 */
using System;
using System.ServiceModel;
using DocGenerator.Core.Service.Processess;
using DocGenerator.Core.Service.UtilitiesService;
 
namespace DocGenerator.Core.Service.Clients
{
    internal class UtilitiesServiceClient : IUtilitiesServiceClient
    {
        /// <summary>
        /// Assigned only in the constructor and used by Service and Dispose.
        /// </summary>
        private readonly ServiceProxyHelper<UtilitiesService.UtilitiesServiceClient, UtilitiesService.IUtilitiesService> _helper;
	 
        public UtilitiesServiceClient(IApplicationConfigurationProcess appConfigAccess)
        {
            //get the binding of the service
            var binding = new BasicHttpBinding 
            {
                ReceiveTimeout = TimeSpan.FromSeconds(1),
                MaxReceivedMessageSize = 2147483647,
                ReaderQuotas =
                {
                    MaxStringContentLength = Int32.MaxValue
                }
            };

            //get the uri on which we can reach the service
            var endpoint = new EndpointAddress(appConfigAccess.UtilitiesServiceUri);
            var client = new UtilitiesService.UtilitiesServiceClient(binding, endpoint);
	 
            _helper = new ServiceProxyHelper<UtilitiesService.UtilitiesServiceClient, IUtilitiesService>(client);
        }
	 
        /// <summary>
        /// Provides a proxy to communicate with the service
        /// </summary>
        public IUtilitiesService Service
        {
            // Callers get the helper's proxy, not the client itself.
            get { return _helper.Proxy; }
        }
	 
        public void Dispose()
        {
            // Releasing goes through the helper that holds the client.
            if (_helper != null)
            {
                _helper.Dispose();
            }
        }
    }
}
