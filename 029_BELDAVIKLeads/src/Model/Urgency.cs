using System.ComponentModel;

namespace BELDAVIK.Leads.Model
{
    /// <summary>
    /// The enumeration of Urgency values for a lead.
    /// </summary>
    public enum Urgency
    {
        /// <summary>
        /// Default is last, value two, so default(Urgency) is Immediate, not Default.
        /// </summary>
        [Description("SALESLEAD_URGENCY_IMMEDIATE")]
        Immediate,

        [Description("SALESLEAD_URGENCY_URGENT")]
        Urgent,

        [Description("SALESLEAD_URGENCY_DEFAULT")]
        Default,
    }
}
