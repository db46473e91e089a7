/*
 * Fallback error with code 1500; its string constructor prepends "Unknown exception code: " to the
 * code it is given.
 */
using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    public class UnknownException : DirectConnectionException
    {
        public override int ErrorCode => 1500;

        public UnknownException() { }
        public UnknownException(string msg) : base("Unknown exception code: " + msg) { }
    }
}
