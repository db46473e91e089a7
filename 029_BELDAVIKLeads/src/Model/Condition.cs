using System.ComponentModel;

namespace BELDAVIK.Leads.Model
{
  /// <summary>
  /// The enumeration of values for the Condition of a Sales Lead.
  /// </summary>
    public enum Condition
    {
        /// <summary>
        /// Description values are resource keys looked up for display; renaming a key breaks its
        /// label.
        /// </summary>
        [Description("SALESLEAD_CONDITION_GOOD")]
        Good,

        [Description("SALESLEAD_CONDITION_FUNCTIONAL")]
        Functional,

        [Description("SALESLEAD_CONDITION_NOTFUNCTIONAL")]
        NotFunctional,
    }
}
