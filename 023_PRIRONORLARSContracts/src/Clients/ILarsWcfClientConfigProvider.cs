using System.ServiceModel.Channels;

namespace PRIRONOR.LARS.Contracts.Clients
{
  /// <summary>
  /// Supplies the binding used whenever a factory is given none.
  /// </summary>
  public interface ILarsWcfClientConfigProvider
  {
    /// <summary>
    /// Should return the binding object that will be used for communication with LARS WCF services
    /// </summary>
    Binding GetDefaultBinding();
  }
}
