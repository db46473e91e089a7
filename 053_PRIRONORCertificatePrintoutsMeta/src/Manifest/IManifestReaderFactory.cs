namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest
{
    /// <summary>
    /// Provides IManifestReader and determines ManifestType
    /// </summary>
    public interface IManifestReaderFactory
    {
        /// <summary>
        /// Create IManifestReader for specified Manifest Namespace
        /// </summary>
        /// <param name="manifestNamespace">Namespace of xml</param>
        /// <returns>Reader</returns>
        IManifestReader CreateManifestReader(string manifestNamespace);

        /// <summary>
        /// Maps Printout name with ManifestType
        /// </summary>
        /// <param name="printoutName">The name of certificate</param>
        /// <returns>ManifestType to be used for specified printout</returns>
        ManifestType GetManifestType(string printoutName);

        /// <summary>
        /// Return Reader to pool
        /// </summary>
        /// <param name="manifestReader">the IManifestReader to be released</param>
        void ReleaseReader(IManifestReader manifestReader);
    }
}
