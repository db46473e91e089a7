/*
 * String keys, grouped by contract version, for additional-data dictionary entries.
 */
namespace PRIRONOR.CertificatePrintouts.PrintoutContract
{
  public static class AdditionalDataKeyNames
  {
    public static class V2
    {
      public const string ExecutingApplicationName = "APP-NAME";
      public const string TechnicianSignature = "TECHNICIAN-SIGNATURE";
    }
  }
}
