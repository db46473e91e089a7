namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    /// <summary>
    /// Where certificate is stored.
    /// </summary>
    public enum CertificateStore
    {
        /// <summary>
        /// Located in XML
        /// </summary>
        Xml,
        /// <summary>
        /// Located in FileDb
        /// </summary>
        FileDb,
        /// <summary>
        /// Located in JSON
        /// </summary>
        Json,
        /// <summary>
        /// Located in XLSX
        /// </summary>
        Xlsx,
    }
}
