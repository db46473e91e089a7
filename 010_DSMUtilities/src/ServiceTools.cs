/*
 * Lists service tools as numbered enum values, each with a Description attribute that holds its
 * display text.
 */
using System.ComponentModel;

namespace DSMUtilities
{
        /// <summary>
        /// Only the first member has an explicit value. Each later member counts up by one from it,
        /// so the second is 2 and the last is 20. The value 0, which is also the enum's default,
        /// matches no member. Inserting or reordering members renumbers every member after that
        /// point.
        /// </summary>
        public enum ServiceTools
        {
            /// <summary>
            /// The Description text can differ from the member name in spacing and wording, so
            /// readers of the attribute get a separate display string.
            /// </summary>
            [Description("MiraCal")]
            MiraCal = 1,
            [Description("Lars II")]
            Lars2,
            [Description("InSite")]
            Insite,
            [Description("MiraCal Plus")]
            MiraCalPlus,
            [Description("DSM")]
            DSM,
            [Description("WinDataBack")]
            WinDataBack,
            [Description("Retail Suite")]
            RetailSuite,
            [Description("D Recs")]
            DRecs,
            [Description("DocGenerator")]
            DocGenerator,
            [Description("DashboardApps")]
            DashboardApps,
            [Description("GPSS")]
            GPSS,
            [Description("Lars III")]
            Lars3,    
            [Description("Label Designer")]
            LabelDesigner,
            [Description("V5 Service Access")]
            V5ServiceAccess,
            [Description("V5 Head Calibration")]
            V5HeadCalibration,
            [Description("GWP Application")]
            GwpApplication,
            [Description("iSense Service")]
            ISenseService,
            [Description("OTP Generator")]
            OtpGenerator,
            [Description("EasyGen")]
            EasyGen,
            /// <summary>
            /// As the twentieth member, this has the value 20.
            /// </summary>
            [Description("WorkBench")]
            WorkBench
        }
}
