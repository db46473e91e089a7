/*
 * Error with code 1370; the exception factory returns it for "1370".
 */
using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    public class CannotProvideAWIConfigurationException : DirectConnectionException
    {
        public override int ErrorCode => 1370;
    }
}
