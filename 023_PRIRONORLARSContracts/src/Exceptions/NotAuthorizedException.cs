/*
 * Error with code 1000; the exception factory returns it for "1000".
 */
using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    public class NotAuthorizedException : DirectConnectionException
    {
        public override int ErrorCode => 1000;
    }
}
