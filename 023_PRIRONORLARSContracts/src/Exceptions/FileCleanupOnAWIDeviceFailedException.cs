/*
 * Error with code 1380; DirectConnectionExceptionFactory.Create returns it for "1380".
 */
using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    public class FileCleanupOnAWIDeviceFailedException : DirectConnectionException
    {
        public override int ErrorCode => 1380;
    }
}
