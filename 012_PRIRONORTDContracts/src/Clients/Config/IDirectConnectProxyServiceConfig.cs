/*
 * Supplies the endpoint URI of the direct connect proxy service.
 */
using System;

namespace PRIRONOR.TD.Contracts.Clients.Config
{
    public interface IDirectConnectProxyServiceConfig
    {
        Uri DirectConnectServiceUri { get; }
    }
}
