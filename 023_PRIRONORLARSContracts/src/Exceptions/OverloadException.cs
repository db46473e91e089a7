/*
 * Error with code 1255; the exception factory returns it for "1255".
 */
using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    public class OverloadException : DirectConnectionException
    {
        public override int ErrorCode => 1255;
    }
}
