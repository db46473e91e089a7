/*
 * Declares an empty DirectConnect service class whose constructor takes no dependencies and does
 * nothing.
 */
using DSMApplication.Service.V1.DirectConnect;
using PRIRONOR.LARS.Contracts.Clients.DirectConnect;

namespace DSMApplication.Service.V1.DirectConnect.Impl
{
    public class DirectConnectService
    {
        public DirectConnectService()
        {
        }
    }
}
