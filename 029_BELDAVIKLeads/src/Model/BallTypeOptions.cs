/*
 * Lists four ball type options, each tagged with a Description attribute string.
 */
using System.ComponentModel;

namespace BELDAVIK.Leads.Model
{
    /// <summary>
    /// Members take implicit values 0 to 3 in declaration order, so inserting or reordering members
    /// changes their numeric values.
    /// </summary>
    public enum BallTypeOptions
    {
        [Description("EVNOVIK_LEAD_TESTSAMPLE_BALLOPTION_FIRST")]
        First,

        [Description("EVNOVIK_LEAD_TESTSAMPLE_BALLOPTION_SECOND")]
        Second,

        [Description("EVNOVIK_LEAD_TESTSAMPLE_BALLOPTION_THIRD")]
        Third,

        [Description("EVNOVIK_LEAD_TESTSAMPLE_BALLOPTION_FOURTH")]
        Fourth,
      }
}
