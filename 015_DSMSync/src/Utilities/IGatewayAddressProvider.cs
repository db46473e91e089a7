/*
 * Supplies the gateway service address as a Uri to callers.
 */
using System;

namespace DSMSync.Utilities
{
    public interface IGatewayAddressProvider
    {       
        Uri GetGatewayServiceUri();
    }
}
