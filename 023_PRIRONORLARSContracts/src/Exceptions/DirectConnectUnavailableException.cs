/*
 * Error with code 502; DirectConnectionExceptionFactory.Create returns it for "502".
 */
using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    public class DirectConnectUnavailableException : DirectConnectionException
    {
        public override int ErrorCode => 502;
    }
}
