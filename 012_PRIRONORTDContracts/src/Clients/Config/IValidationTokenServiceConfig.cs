using System;

namespace PRIRONOR.TD.Contracts.Clients.Config
{
    /// <summary>
    /// Supplies the endpoint URI of the validation token service.
    /// </summary>
    public interface IValidationTokenServiceConfig
    {
        Uri ValidationTokenServiceUri { get; }
    }
}
