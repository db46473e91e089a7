using System;
using DSMSync.Utilities;

namespace DSMSync.Processes.StiPrintoutDefinition
{
    /// <summary>
    /// The printout definition repository is reached through the gateway PDR client, so its
    /// address is the gateway service address.
    /// </summary>
    public class PdrAddressProvider : IPdrAddressProvider
    {
        private readonly IGatewayAddressProvider _gatewayAddressProvider;

        public PdrAddressProvider(IGatewayAddressProvider gatewayAddressProvider)
        {
            _gatewayAddressProvider = gatewayAddressProvider;
        }

        public Uri GetPrintoutDefinitionRepositoryUri()
        {
            return _gatewayAddressProvider.GetGatewayServiceUri();
        }
    }
}
