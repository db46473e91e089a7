namespace SAP.Supportability.Tracing
{
    /// <summary>
    /// Defines the supported Business Transaction (BTX) client types.
    /// </summary>
    public enum BusinessTransactionClientType
    {
        /// <summary>
        /// EEM client
        /// </summary>
        [SapXmlElement(null, true, false, null, false, false, null, DefaultValue = "EEM")]
        Eem,

        /// <summary>
        /// ATS client
        /// </summary>
        [SapXmlElement(null, true, false, null, false, false, null, DefaultValue = "ATS")]
        Ats,

        /// <summary>
        /// EU client
        /// </summary>
        [SapXmlElement(null, true, false, null, false, false, null, DefaultValue = "EU")]
        Eu,

        /// <summary>
        /// Mobile client
        /// </summary>
        [SapXmlElement(null, true, false, null, false, false, null, DefaultValue = "Mobile")]
        Mobile
    }
}
