/*
 * Error with code 1400; DirectConnectionExceptionFactory.Create returns it for "1400".
 */
using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    public class NotWeighableOrUnreliableValueException : DirectConnectionException
    {
        public override int ErrorCode => 1400;
    }
}
