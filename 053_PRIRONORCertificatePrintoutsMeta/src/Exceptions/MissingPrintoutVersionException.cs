/*
 * Defines the exception raised when no loaded package matches a requested printout name and
 * version. It keeps both values as strings and carries them across serialization through the
 * protected constructor and GetObjectData.
 */
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Exceptions
{
    /// <summary>
    /// No loaded package has the requested printout name and version.
    /// </summary>
    [Serializable]
    public class MissingPrintoutVersionException : PrintoutGenerationDataException
    {
        public string PrintoutName { get; }

        /// <summary>
        /// Held as text: the main constructor stores the version's ToString result.
        /// </summary>
        public string PrintoutVersion { get; }

        public MissingPrintoutVersionException(string printoutName, SignificantVersion printoutVersion)
            : base($"Printout '{printoutName}' v.{printoutVersion} is not loaded")
        {
            PrintoutName = printoutName;
            PrintoutVersion = printoutVersion.ToString();
        }

        /// <summary>
        /// These constructors leave PrintoutName and PrintoutVersion null.
        /// </summary>
        public MissingPrintoutVersionException() { }
        public MissingPrintoutVersionException(string message) : base(message) { }
        public MissingPrintoutVersionException(string message, Exception innerException) : base(message, innerException) { }

        protected MissingPrintoutVersionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            PrintoutName = info.GetString(nameof(PrintoutName));
            PrintoutVersion = info.GetString(nameof(PrintoutVersion));
        }

        /// <summary>
        /// Writes both properties under their own names, which the protected constructor reads back
        /// with GetString, so the keys must match in both places.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(PrintoutName), PrintoutName);
            info.AddValue(nameof(PrintoutVersion), PrintoutVersion);
        }
    }
}
