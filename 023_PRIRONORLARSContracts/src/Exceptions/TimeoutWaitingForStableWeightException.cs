/*
 * Error with code 1200; DirectConnectionExceptionFactory.Create returns it for "1200".
 */
using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    public class TimeoutWaitingForStableWeightException : DirectConnectionException
    {
        public override int ErrorCode => 1200;
    }
}
