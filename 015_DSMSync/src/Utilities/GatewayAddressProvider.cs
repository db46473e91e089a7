using System;
using DSMUtilities;

namespace DSMSync.Utilities
{
    /// <summary>
    /// Chooses the gateway endpoint from the user's connection type.
    /// </summary>
    public class GatewayAddressProvider : IGatewayAddressProvider
    {
        public Uri GetGatewayServiceUri()
        {
            // Direct users get GatewayServiceAddress and all others get DmzGatewayServiceAddress;
            // an invalid address throws UriFormatException here.
            return new Uri(DSMUtilities.Utilities.IsDirectUser() ? DSMUtilities.Utilities.ConfigurationData.GatewayServiceAddress : DSMUtilities.Utilities.ConfigurationData.DmzGatewayServiceAddress);
        }
    }
}
