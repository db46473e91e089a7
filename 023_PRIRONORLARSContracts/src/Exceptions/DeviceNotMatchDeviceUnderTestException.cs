/*
 * Error with code 503; DirectConnectionExceptionFactory.Create returns it for "503".
 */
using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    public class DeviceNotMatchDeviceUnderTestException : DirectConnectionException
    {
        public override int ErrorCode => 503;
    }
}
