namespace BELDAVIK.Leads.Model
{
  /// <summary>
  /// The enumeration of division values used in the EVNOVIK system.
  /// </summary>
  public enum Division
  {
    /// <summary>
    /// Explicit values in steps of ten; changing them alters any stored or compared number.
    /// </summary>
    LAB = 10,
    IND = 20,
    RET = 30,
    PRO = 40,
    PI = 50,
  }
}
