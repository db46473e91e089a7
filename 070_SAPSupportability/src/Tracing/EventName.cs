namespace SAP.Supportability.Tracing
{
    /// <summary>
    /// Defines the supported event names for Business Transaction (BTX) steps.
    /// </summary>
    public enum EventName
    {
        /// <summary>
        /// "beforeNavigate2" event
        /// </summary>
        [SapXmlElement(null, true, false, null, false, false, null, DefaultValue = "beforeNavigate2")]
        BeforeNavigate2,

        /// <summary>
        /// "documentComplete" event
        /// </summary>
        [SapXmlElement(null, true, false, null, false, false, null, DefaultValue = "documentComplete")]
        DocumentComplete,

        /// <summary>
        /// "navigateComplete2" event
        /// </summary>
        [SapXmlElement(null, true, false, null, false, false, null, DefaultValue = "navigateComplete2")]
        NavigateComplete2
    }
}
