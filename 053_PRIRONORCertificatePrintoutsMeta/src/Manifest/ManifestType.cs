namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest
{
    /// <summary>
    /// Determines ManifestReader used for parsing the printout
    /// </summary>
    public enum ManifestType
    {
        /// <summary>
        /// Uses StimulSoft xml format
        /// </summary>
        Stimulsoft,
        /// <summary>
        /// Legacy format with ServiceDocumentConfiguration
        /// </summary>
        Legacy,
        /// <summary>
        /// EasyGen converted reports
        /// </summary>
        EasyGen,
    }
}
