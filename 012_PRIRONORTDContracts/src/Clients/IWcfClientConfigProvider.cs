/*
 * Supplies the WCF binding that a client factory uses when it is given none.
 */
using System.ServiceModel.Channels;

namespace PRIRONOR.TD.Contracts.Clients
{
    public interface IWcfClientConfigProvider
    {
        Binding GetDefaultBinding();
    }
}
