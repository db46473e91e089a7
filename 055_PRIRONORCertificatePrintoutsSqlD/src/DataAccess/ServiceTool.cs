/*
 * Lists the service tools a setting can belong to. SqlTechnicianSettingsProvider sends a value's
 * Description text through GetEnumDescription as the @serviceTool parameter, so each text must
 * equal the stored ServiceToolName exactly.
 */
using System.ComponentModel;

namespace PRIRONOR.CertificatePrintouts.SqlDatabase.DataAccess
{
    /// <summary>
    /// Possible values for the [ServiceToolName] column
    /// </summary>
    public enum ServiceTool
    {
        /// <summary>
        /// None has no Description, so GetEnumDescription returns null for it.
        /// </summary>
        None = 0,
        [Description("MiraCal")]
        MiraCal = 1,
        [Description("Lars II")]
        Lars2 = 2,
        [Description("InSite")]
        Insite = 3,
        [Description("MiraCal Plus")]
        MiraCalPlus = 4,
        [Description("DSM")]
        DSM = 5,
        [Description("WinDataBack")]
        WinDataBack = 6,
        [Description("Retail Suite")]
        RetailSuite = 7,
        [Description("D Recs")]
        DRecs = 8,
        [Description("DocGenerator")]
        DocGenerator = 9,
        [Description("DashboardApps")]
        DashboardApps = 10,
        [Description("GPSS")]
        GPSS = 11,
        [Description("Lars III")]
        Lars3 = 12
    }
}
