/*
 * Defines the exception for a settings XML that could not be read, with the standard exception
 * constructors and no added data.
 */
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.CertificatePrintouts.XmlSettings.Exceptions
{
    /// <summary>
    /// A technician's settings XML could not be read.
    /// </summary>
    [Serializable]
    public class SettingsXmlReadingException : Exception
    {
        public SettingsXmlReadingException() { }
        public SettingsXmlReadingException(string message) : base(message) { }
        public SettingsXmlReadingException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Rebuilds the exception during serialization by passing the data straight to the base.
        /// </summary>
        protected SettingsXmlReadingException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
