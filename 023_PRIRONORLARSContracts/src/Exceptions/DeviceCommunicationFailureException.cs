/*
 * Error with code 1100; the exception factory maps "1100" to this type.
 */
using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    public class DeviceCommunicationFailureException : DirectConnectionException
    {
        public override int ErrorCode => 1100;
    }
}
