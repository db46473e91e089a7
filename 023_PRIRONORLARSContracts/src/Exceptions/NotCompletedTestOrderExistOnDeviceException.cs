/*
 * Error with code 1355; DirectConnectionExceptionFactory.Create returns it for "1355".
 */
using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    public class NotCompletedTestOrderExistOnDeviceException : DirectConnectionException
    {
        public override int ErrorCode => 1355;
    }
}
