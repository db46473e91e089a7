/*
 * Error with code 1300; DirectConnectionExceptionFactory.Create returns it for "1300".
 */
using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    public class MissingParameterOrMalformedMsgException : DirectConnectionException
    {
        public override int ErrorCode => 1300;
    }
}
