/*
 * Thrown for a language code in a certificate manifest entry that is not valid. It keeps the
 * language, certificate code, printout name and version as properties. The four-value constructor
 * builds the message from them, and the other constructors leave those properties null.
 */
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest
{
    [Serializable]
    public class ManifesCertificatetLanguageException : Exception
    {
        public string Language { get; }
        public string CertificateCode { get; }
        public string PrintoutName { get; }
        public string Version { get; }


        public ManifesCertificatetLanguageException(string language, string certificateCode,
            string printoutName, string version) : base($"Invalid language code {language} in certificate {certificateCode}, for printout {printoutName} v.{version} ")
        {
            Language = language;
            CertificateCode = certificateCode;
            PrintoutName = printoutName;
            Version = version;
        }
        /// <summary>
        /// Restores only the base Exception data, so after deserialization the four properties are
        /// null.
        /// </summary>
        protected ManifesCertificatetLanguageException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public ManifesCertificatetLanguageException() { }
        public ManifesCertificatetLanguageException(string message) : base(message) { }
        public ManifesCertificatetLanguageException(string message, Exception innerException) : base(message, innerException) { }
    }
}
