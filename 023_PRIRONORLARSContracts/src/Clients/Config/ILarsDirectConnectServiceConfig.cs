using System;

namespace PRIRONOR.LARS.Contracts.Clients.Config
{
  /// <summary>
  /// A LARS Direct Connect service data API configuration
  /// </summary>
  public interface ILarsDirectConnectServiceConfig
  {
    /// <summary>
    /// URL where the service has been deployed on the Lars Client side.
    /// </summary>
    Uri DirectConnectServiceUri { get; }
  }
}
