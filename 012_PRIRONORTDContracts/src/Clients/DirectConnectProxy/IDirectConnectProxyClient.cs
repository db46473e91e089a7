using PRIRONOR.LARS.Contracts.Clients.DirectConnect;

namespace PRIRONOR.TD.Contracts.Clients.DirectConnectProxy
{
    /// <summary>
    /// Client of the direct connect proxy service: the calls of the LARS direct connect client, made through
    /// the DSM service.
    /// </summary>
    public interface IDirectConnectProxyClient : ILarsDirectConnectClient
    {
    }
}
