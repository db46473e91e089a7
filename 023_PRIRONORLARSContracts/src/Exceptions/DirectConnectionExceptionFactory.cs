/*
 * Turns an error code string into the matching typed exception, whose ErrorCode echoes the parsed
 * number.
 */
using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    public class DirectConnectionExceptionFactory
    {
        public DirectConnectionException Create(string code)
        {
            // Non-numeric input, including null or empty, yields an UnknownException whose message
            // includes the text. int.TryParse accepts surrounding whitespace and a sign, so " 1100
            // " still maps to DeviceCommunicationFailureException.
            if (!int.TryParse(code, out var value))
            {
                return new UnknownException(code);
            }

            // Each known code maps to one type, and each call returns a new instance. "1500" gives
            // an UnknownException with the default message, while an unmapped number such as
            // "9999" gives one whose message ends with "9999".
            return value switch
            {
                1000 => new NotAuthorizedException(),
                1100 => new DeviceCommunicationFailureException(),
                1200 => new TimeoutWaitingForStableWeightException(),
                1250 => new UnderloadException(),
                1255 => new OverloadException(),
                1260 => new LFTBalanceException(),
                1300 => new MissingParameterOrMalformedMsgException(),
                1400 => new NotWeighableOrUnreliableValueException(),
                1500 => new UnknownException(),
                502 => new DirectConnectUnavailableException(),
                503 => new DeviceNotMatchDeviceUnderTestException(),
                501 => new DirectConnectTimeoutException(),
                1350 => new DuplicatedRequestException(),
                1353 => new AWIValidationErrorInRequestException(),
                1355 => new NotCompletedTestOrderExistOnDeviceException(),
                1356 => new UnknownAWIErrorRetrivingTestException(),
                1370 => new CannotProvideAWIConfigurationException(),
                1380 => new FileCleanupOnAWIDeviceFailedException(),
                _ => new UnknownException(code),
            };
        }
    }
}
