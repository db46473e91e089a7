namespace PRIRONOR.Certificates.Metadata
{
    /// <summary>
    /// Format of a certificate data file, as CertificateMetadataReader tells it from the file
    /// extension.
    /// </summary>
    public enum CertificateDataFormat
    {
        Xml,
        Json,
        Xlsx,
        Sqlite,
    }
}
