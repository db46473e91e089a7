using System.ComponentModel;

namespace BELDAVIK.Leads.Model
{
    /// <summary>
    /// The enumeration of Yes / No options for object properties.
    /// </summary>
    public enum YesNoOptions
    {
        /// <summary>
        /// Yes.
        /// </summary>
        [Description("COMMON_YES")]
        Yes = 1,

        /// <summary>
        /// No.
        /// </summary>
        [Description("COMMON_NO")]
        No = 0,
    }
}
