/*
 * Defines two serializable exceptions that a package raises: one when printout generation fails,
 * one when the certificate data it is given is invalid. Both offer the usual exception
 * constructors, including one for deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.CertificatePrintouts.Bridge.PrintoutContract
{
    /// <summary>
    /// Generation of a certificate printout failed in the package.
    /// </summary>
    [Serializable]
    public class PrintoutGeneratorException : Exception
    {
        public PrintoutGeneratorException() { }
        public PrintoutGeneratorException(string message) : base(message) { }
        public PrintoutGeneratorException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Rebuilds the exception from serialized data, as the runtime does when the exception is
        /// passed between app domains. Without this constructor, deserializing this type fails.
        /// </summary>
        protected PrintoutGeneratorException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// The certificate data given to the package is invalid.
    /// </summary>
    [Serializable]
    public class PrintoutInputDataException : Exception
    {
        public PrintoutInputDataException() { }
        public PrintoutInputDataException(string message) : base(message) { }
        public PrintoutInputDataException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Rebuilds the exception from serialized data in the same way, so it can also cross the
        /// app domain boundary.
        /// </summary>
        protected PrintoutInputDataException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
