namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    /// <summary>
    /// Marks a DSM server service contract: the client installer makes a WCF client for every
    /// interface that derives from it, and the sync processes take any of them.
    /// </summary>
    public interface IServiceContractBase
    {
    }
}
