/*
 * Error with code 1260; the exception factory returns it for "1260".
 */
using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    public class LFTBalanceException : DirectConnectionException
    {
        public override int ErrorCode => 1260;
    }
}
