/*
 * Builds a WCF client for the ARM service from the configured URI and exposes it through the
 * Service property. The constructor sets up the binding and endpoint, creates the generated
 * client, and wraps it in a ServiceProxyHelper. Service and Dispose both go through that helper.
 */
using System;
using System.ServiceModel;
using DocGenerator.Core.Service.ArmService;
using DocGenerator.Core.Service.Processess;
 
namespace DocGenerator.Core.Service.Clients
{
    internal class ArmServiceClient : IArmServiceClient
    {
        /// <summary>
        /// Set once in the constructor; Service and Dispose depend on it.
        /// </summary>
        private readonly ServiceProxyHelper<ArmService.ArmServiceClient, ArmService.IArmService> _helper;

        public ArmServiceClient(IApplicationConfigurationProcess appConfigAccess)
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
            var endpoint = new EndpointAddress(appConfigAccess.ArmServiceUri);
            var client = new ArmService.ArmServiceClient(binding, endpoint);

            _helper = new ServiceProxyHelper<ArmService.ArmServiceClient, IArmService>(client);
        }

        /// <summary>
        /// Provides a proxy to communicate with the service
        /// </summary>
        public IArmService Service
        {
            // Returns the helper's proxy rather than the raw client.
            get { return _helper.Proxy; }
        }

        public void Dispose()
        {
            // Disposal is forwarded to the helper that wraps the client.
            if (_helper != null)
            {
                _helper.Dispose();
            }
        }
    }
}
