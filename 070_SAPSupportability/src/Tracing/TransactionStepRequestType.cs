namespace SAP.Supportability.Tracing
{
    /// <summary>
    /// Defines the supported request types for Business Transaction (BTX) steps.
    /// </summary>
    public enum TransactionStepRequestType
    {
        /// <summary>
        /// HTTP request
        /// </summary>
        [SapXmlElement(null, true, false, null, false, false, null, DefaultValue = "http")]
        Http,

        /// <summary>
        /// SAPGUI request
        /// </summary>
        [SapXmlElement(null, true, false, null, false, false, null, DefaultValue = "SAPGUI")]
        SapGui,

        /// <summary>
        /// SAPGUI EEM request
        /// </summary>
        [SapXmlElement(null, true, false, null, false, false, null, DefaultValue = "SAPGUI-EEM")]
        SapGuiEem,

        /// <summary>
        /// Miscellaneous request
        /// </summary>
        [SapXmlElement(null, true, false, null, false, false, null, DefaultValue = "miscellaneous")]
        Miscellaneous,

        /// <summary>
        /// RFC request
        /// </summary>
        [SapXmlElement(null, true, false, null, false, false, null, DefaultValue = "RFC")]
        Rfc

    }
}
