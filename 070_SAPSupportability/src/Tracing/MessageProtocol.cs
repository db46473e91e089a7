namespace SAP.Supportability.Tracing
{
    /// <summary>
    /// Defines the supported message protocols.
    /// </summary>
    public enum MessageProtocol
    {
        /// <summary>
        /// HTTP protocol
        /// </summary>
        [SapXmlElement(null, true, false, null, false, false, null, DefaultValue = "http")]
        Http,

        /// <summary>
        /// RFC protocol
        /// </summary>
        [SapXmlElement(null, true, false, null, false, false, null, DefaultValue = "rfc")]
        Rfc,

        /// <summary>
        /// Diag protocol
        /// </summary>
        [SapXmlElement(null, true, false, null, false, false, null, DefaultValue = "diag")]
        Diag,

        /// <summary>
        /// Diag EEM protocol
        /// </summary>
        [SapXmlElement(null, true, false, null, false, false, null, DefaultValue = "diag-eem")]
        DiagEem,

        /// <summary>
        /// Eemcommand protocol
        /// </summary>
        [SapXmlElement(null, true, false, null, false, false, null, DefaultValue = "eemcommand")]
        EemCommand
    }
}
