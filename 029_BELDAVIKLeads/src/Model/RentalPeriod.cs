using System.ComponentModel;

namespace BELDAVIK.Leads.Model
{
  /// <summary>
  /// The enumeration of Rental Period values.
  /// </summary>
    public enum RentalPeriod
    {
        /// <summary>
        /// Implicit values run zero to two in declared order; Description holds resource keys.
        /// </summary>
        [Description("SALESLEAD_RENTAL_SHORT")]
        Short,

        [Description("SALESLEAD_RENTAL_MEDIUM")]
        Medium,

        [Description("SALESLEAD_RENTAL_LONG")]
        Long,
    }
}
