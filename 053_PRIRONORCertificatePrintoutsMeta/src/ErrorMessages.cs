/*
 * Holds the library's message texts as internal static properties, each getter returning the same
 * fixed string on every call. The texts with a {0} placeholder are composite format strings that
 * the caller fills in, for instance with string.Format, before showing them.
 */
namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    /// <summary>
    /// Messages of the printout metadata library.
    /// </summary>
    internal static class ErrorMessages
    {
        internal static string GenericFormatError => "The value has an invalid format.";
        /// <summary>
        /// The {0} takes the rejected text, so formatting with "x" gives Invalid format 'x'.
        /// </summary>
        internal static string InvalidFormat => "Invalid format '{0}'.";
        internal static string InvalidJson => "The JSON manifest does not match its schema: {0}";
        internal static string InvalidPackageIdString => "The package id must have the form name.major.minor.patch.";
        /// <summary>
        /// This pair and the XML pair at the end each take one argument in {0}, which opens the
        /// sentence.
        /// </summary>
        internal static string JsonNotSupported => "{0} does not read JSON manifests.";
        internal static string JsonSupported => "{0} reads only JSON manifests.";
        internal static string LanguagesNull => "At least one language is required.";
        internal static string ManifestRootMissing => "The manifest has no root.";
        internal static string MissingEmbeddedResource => "Embedded resource {0} is missing.";
        internal static string ParameterNullOrEmpty => "Parameter {0} is null or empty.";
        internal static string UnknownManifestNamespace => "No manifest reader is known for namespace '{0}'.";
        internal static string VersionIncorrectFormat => "The version has an incorrect format.";
        /// <summary>
        /// The upper limit is not held here; the caller passes it in as {0}.
        /// </summary>
        internal static string VersionKeyToBig => "The version key is greater than {0}.";
        internal static string VersionKeyZeroOrNegative => "The version key is zero or negative.";
        internal static string VersionValueNegative => "A version part is negative.";
        /// <summary>
        /// Like VersionKeyToBig, the limit comes in through {0} rather than being written into the
        /// text.
        /// </summary>
        internal static string VersionValueToBig => "A version part is greater than {0}.";
        internal static string XmlMissingCertificateTypes => "The manifest names no certificate type.";
        internal static string XmlNotSupported => "{0} does not read XML manifests.";
        internal static string XmlSupported => "{0} reads only XML manifests.";
    }
}
