namespace PRIRONOR.Certificates.Metadata.Readers
{
    /// <summary>
    /// Maps a deserialized source model (XML or JSON) into the common metadata model.
    /// </summary>
    public interface IMetadataModelMapper<in TSource>
    {
        CertificateMetadata MapType(TSource source);
    }
}
