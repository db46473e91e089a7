/*
 * Defines the store's exception types, each with a kind from its own nested enum. The kind is
 * passed to the ODataException base as an integer code together with a message. Codes start at 1
 * in each enum, so the same number means different things in different classes and must be read
 * together with the exception type.
 */
namespace SAP.Data.OData.Store
{
    using System;

    [Serializable]
    public class ODataParserException : ODataException
    {
        public enum ExceptionErrorCode
        {
            UnknownError = 1,
            ParsingError = 2,
            ParserResponseError = 3,
            GenericArgumentError = 4
        }

        /// <summary>
        /// Without a message, the enum name is used, e.g. ParsingError gives code 2 and the message
        /// "ParsingError".
        /// </summary>
        public ODataParserException(ExceptionErrorCode errorCode) : base((int)errorCode, errorCode.ToString()) { }
        public ODataParserException(ExceptionErrorCode errorCode, string message) : base((int)errorCode, message) { }
        public ODataParserException(ExceptionErrorCode errorCode, string message, Exception innerException) : base((int)errorCode, message, innerException) { }
    }

    [Serializable]
    public class ODataContractViolationException : ODataException
    {
        public enum ExceptionErrorCode
        {
            EntityTypeNotFoundInMetadata = 1,
            FunctionImportNotFound = 2,
            UnexpectedRequestMode = 3,
            ResponsePayloadDetectionFailed = 4,
            UnexpectedPayloadType = 5,
            InvalidResponseContent = 6
        }

        public ODataContractViolationException(ExceptionErrorCode errorCode, string message) : base((int)errorCode, message) { }
        public ODataContractViolationException(ExceptionErrorCode errorCode, string message, Exception innerException) : base((int)errorCode, message, innerException) { }
    }

    /// <summary>
    /// A failed HTTP exchange: no answer (NetworkError) or an error answer (NetworkResponseError, with the
    /// service's OData error when it sent one).
    /// </summary>
    [Serializable]
    public class ODataNetworkException : ODataException
    {
        public enum ExceptionErrorCode
        {
            NetworkError = 1,
            NetworkResponseError = 2
        }

        /// <summary>
        /// The OData error is optional and stays null when none is given, e.g. for a NetworkError
        /// with no answer.
        /// </summary>
        public ODataNetworkException(ExceptionErrorCode errorCode, string message, Exception innerException, IODataError odataError = null)
            : base((int)errorCode, message, innerException)
        {
            this.ODataError = odataError;
        }

        public IODataError ODataError { get; private set; }
    }
}
