namespace PRIRONOR.Certificates.Metadata.Readers.Xml
{
    /// <summary>
    /// Messages of the XML metadata reader.
    /// </summary>
    internal static class XmlErrorMessages
    {
        internal const string InvalidRange = "Device range has a capacity that is not followed by a valid capacity and division.";
    }
}
