namespace PRIRONOR.Certificates.Metadata.Readers.Json
{
    /// <summary>
    /// Messages of the JSON metadata reader.
    /// </summary>
    internal static class JsonErrorMessages
    {
        internal const string InvalidJson = "The stream holds no JSON object with certificate metadata.";
        internal const string InvalidRange = "Device range has a capacity without a division.";
    }
}
