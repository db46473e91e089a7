/*
 * Error with code 1350; the exception factory returns it for "1350".
 */
using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    public class DuplicatedRequestException : DirectConnectionException
    {
        public override int ErrorCode => 1350;
    }
}
