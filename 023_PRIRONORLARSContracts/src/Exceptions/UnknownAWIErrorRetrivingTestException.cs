/*
 * Error with code 1356; DirectConnectionExceptionFactory.Create returns it for "1356".
 */
using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    public class UnknownAWIErrorRetrivingTestException : DirectConnectionException
    {
        public override int ErrorCode => 1356;
    }
}
