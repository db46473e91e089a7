/*
 * Enumerates service tools with fixed numbers starting at 1, each carrying a Description attribute
 * with its display name.
 */
using System.ComponentModel;

namespace VALTEMEX.Business.Core
{
	/// <summary>
	/// No member has value 0, so default(ServiceTools) matches none of them.
	/// </summary>
	public enum ServiceTools
	{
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
		[Description("Label Designer")]
		LabelDesigner = 9,
		[Description("V5 Service Access")]
		V5ServiceAccess = 10,
		[Description("V5 Head Calibration")]
		V5HeadCalibration = 11
	}
}
