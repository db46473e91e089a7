/*
 * Error with code 1353; DirectConnectionExceptionFactory.Create returns it for "1353".
 */
using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    public class AWIValidationErrorInRequestException : DirectConnectionException
    {
        public override int ErrorCode => 1353;
    }
}
