/*
 * Error with code 504, which the factory does not map, so Create("504") gives UnknownException.
 */
using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    public class MessageNotRecognizedException : DirectConnectionException
    {
        public override int ErrorCode => 504;
    }
}
