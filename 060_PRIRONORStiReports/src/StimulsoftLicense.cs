/*
 * Sets the Stimulsoft library's global license key through one static call.
 */
using Stimulsoft.Base;

namespace PRIRONOR.StiReports
{
    public static class StimulsoftLicense
    {
        public static void InitializeLicense()
        {
            StiLicense.Key = "YOUR_STIMULSOFT_LICENSE_KEY";
        }
    }
}
