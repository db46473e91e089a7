using System;

namespace PRIRONOR.TD.Contracts.Clients.Config
{
    /// <summary>
    /// Supplies the endpoint URI of the printing service.
    /// </summary>
    public interface IPrintingServiceConfig
    {
        Uri PrintingServiceUri { get; }
    }
}
