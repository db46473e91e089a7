/*
 * Error with code 501; the exception factory returns it for "501".
 */
using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    public class DirectConnectTimeoutException : DirectConnectionException
    {
        public override int ErrorCode => 501;
    }
}
