/*
 * Integer error codes for direct connect failures, each value distinct. Codes 501 to 504 cover
 * reaching the service and recognizing messages, while the 1000 to 1500 range covers
 * authorization, device communication, weighing and AWI test order problems. As const fields they
 * are copied into callers at compile time, so changing a value means recompiling the code that
 * uses it.
 */
namespace PRIRONOR.LARS.Contracts.Exceptions
{
  public static class DirectConnectErrorCodes
  {
    public const int DeviceCommunicationFailureErrorCode = 1100;
    public const int DirectConnectTimeoutErrorCode = 501;
    public const int DeviceNotMatchDeviceUnderTestErrorCode = 503;
    public const int DirectConnectUnavailableErrorCode = 502;
    public const int LFTBalanceErrorCode = 1260;
    public const int MessageNotRecognizedErrorCode = 504;
    public const int UnknownExceptionErrorCode = 1500;
    public const int UnderloadErrorCode = 1250;
    public const int TimeoutWaitingForStableWeightErrorCode = 1200;
    public const int OverloadErrorCode = 1255;
    public const int NotWeighableOrUnreliableValueErrorCode = 1400;
    public const int NotAuthorizedErrorCode = 1000;
    public const int MissingParameterOrMalformedMsgErrorCode = 1300;
    public const int DuplicatedRequestErrorCode = 1350;
    public const int AWIValidationErrorInRequestErrorCode = 1353;
    public const int NotCompletedTestOrderExistOnDeviceErrorCode = 1355;
    public const int UnknownAWIErrorRetrivingTestErrorCode = 1356;
    public const int CannotProvideAWIConfigurationErrorCode = 1370;
    public const int FileCleanupOnAWIDeviceFailedErrorCode = 1380;
  }
}
