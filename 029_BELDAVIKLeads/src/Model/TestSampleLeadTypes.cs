namespace BELDAVIK.Leads.Model
{
  /// <summary>
  /// The enumeration of the different Test Sample Lead sub types.
  /// </summary>
  public enum TestSampleLeadTypes
  {
    /// <summary>
    /// Implicit values zero to five follow declaration order; insert only at the end.
    /// </summary>
    BLL,
    CRD,
    PLG,
    STK,
    TBL,
    WND
  }
}
