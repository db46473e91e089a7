/*
 * Lists the service tools with fixed numbers, display names held in Description attributes, and FT
 * and NonFT markers that IsFT and IsNonFT from AttrExtensions read by reflection.
 */
using DSMUtilities.Attributes;
using System.ComponentModel;

namespace DSMUtilities
{
    /// <summary>
    /// Numbering starts at 1, so the default value 0 matches no member, and IsFT or IsNonFT called
    /// on it throws.
    /// </summary>
    public enum ServiceTools
    {
        /// <summary>
        /// Every member carries NonFT, so IsNonFT returns true for any named member.
        /// </summary>
        [NonFT]
        [Description("MiraCal")]
        MiraCal = 1,
        /// <summary>
        /// Descriptions may differ from member names, as here, so display text must come from the
        /// attribute, not from ToString.
        /// </summary>
        [NonFT]
        [Description("Lars II")]
        Lars2 = 2,
        [NonFT]
        [Description("InSite")]
        Insite = 3,
        /// <summary>
        /// The members that also carry FT (MiraCalPlus, DSM, DocGenerator, Lars3, EasyGen,
        /// DSMExpress, ManagerPatcher) keep NonFT as well, so both checks return true for these
        /// seven.
        /// </summary>
        [NonFT]
        [FT]
        [Description("MiraCal Plus")]
        MiraCalPlus = 4,
        [NonFT]
        [FT]
        [Description("DSM")]
        DSM = 5,
        [NonFT]
        [Description("WinDataBack")]
        WinDataBack = 6,
        [NonFT]
        [Description("Retail Suite")]
        RetailSuite = 7,
        [NonFT]
        [Description("D Recs")]
        DRecs = 8,
        [NonFT]
        [FT]
        [Description("DocGenerator")]
        DocGenerator = 9,
        [NonFT]
        [Description("DashboardApps")]
        DashboardApps = 10,
        [NonFT]
        [Description("GPSS")]
        GPSS = 11,
        [NonFT]
        [FT]
        [Description("Lars III")]
        Lars3 = 12,
        [NonFT]
        [Description("Label Designer")]
        LabelDesigner = 13,
        [NonFT]
        [Description("V5 Service Access")]
        V5ServiceAccess = 14,
        [NonFT]
        [Description("V5 Head Calibration")]
        V5HeadCalibration = 15,
        [NonFT]
        [Description("GWP Application")]
        GwpApplication = 16,
        [NonFT]
        [Description("iSense Service")]
        ISenseService = 17,
        [NonFT]
        [Description("OTP Generator")]
        OtpGenerator = 18,
        [NonFT]
        [FT]
        [Description("EasyGen")]
        EasyGen = 19,
        [NonFT]
        [Description("WorkBench")]
        WorkBench = 20,
        [NonFT]
        [FT]
        [Description("DSM Express")]
        DSMExpress = 21,
        [NonFT]
        [FT]
        [Description("ManagerPatcher")]
        ManagerPatcher = 22,
        // Named by callers (their DRM application settings and server tool names) and held by no version of
        // this enum; the member name stands as the description.
        [NonFT]
        [Description("EVNOVIK")]
        EVNOVIK = 23,
        [NonFT]
        [Description("DSMPro")]
        DSMPro = 24,
        [NonFT]
        [Description("ImportClinky")]
        ImportClinky = 25,
        [NonFT]
        [Description("VALTEMEXServiceTool")]
        VALTEMEXServiceTool = 26,
        [NonFT]
        [Description("StimulsoftReport")]
        StimulsoftReport = 27,
        [NonFT]
        [Description("ServiceAssistantMobile")]
        ServiceAssistantMobile = 28,
        // The tool that DSMApplication.Service's ToUtility falls back to for a tool it can't name.
        [NonFT]
        [Description("AXION")]
        AXION = 29,
        // The tool whose provider assignments ServiceAssistantMobile shares (DSMSync's patch transfer).
        [NonFT]
        [Description("Scanner")]
        Scanner = 30,
    }
}
