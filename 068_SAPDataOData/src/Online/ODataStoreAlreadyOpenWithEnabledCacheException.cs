/*
 * Exception type that passes an error code from its nested enum, as an int, to ODataException,
 * with an optional message and inner exception.
 */
namespace SAP.Data.OData.Online
{
    using System;

    [System.Serializable]
    public class ODataStoreAlreadyOpenWithEnabledCacheException : ODataException
    {
        public enum ExceptionErrorCode
        {
            /// <summary>
            /// This is the only defined code, and its value 1 is what the base class receives.
            /// </summary>
            ODataStorePersistLogicError = 1,
        }

        // Shortcut for Exceptions that won't include a detailed Message text only an Errorcode
        public ODataStoreAlreadyOpenWithEnabledCacheException(ExceptionErrorCode errorCode) :base((int)errorCode)
        {
        }

        public ODataStoreAlreadyOpenWithEnabledCacheException(ExceptionErrorCode errorCode, string message) : base((int)errorCode, message)
        {
        }

        public ODataStoreAlreadyOpenWithEnabledCacheException(ExceptionErrorCode errorCode, string message,
            Exception innerException) : base((int)errorCode, message,
            innerException)
        {
        }
    }
}
