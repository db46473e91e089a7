/*
 * Error with code 1250; the exception factory returns it for "1250".
 */
using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    public class UnderloadException : DirectConnectionException
    {
        public override int ErrorCode => 1250;
    }
}
