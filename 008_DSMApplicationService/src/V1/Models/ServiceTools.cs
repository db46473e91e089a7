/*
 * A WCF data contract enum: every member is marked EnumMember, carries its display text in a
 * Description attribute and has a fixed value from 1 to 8.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DSMApplication.Service.V1.Models
{
	/// <summary>
	/// Service Tools configured for ARM
	/// </summary>
	[DataContract]
	public enum ServiceTools
	{
		/// <summary>
		/// No member has the value 0, so default(ServiceTools) names no tool.
		/// </summary>
		[EnumMember]
		[Description("MiraCal")]
		MiraCal = 1,

		[EnumMember]
		[Description("Lars II")]
		Lars2 = 2,

		[EnumMember]
		[Description("InSite")]
		Insite = 3,

		[EnumMember]
		[Description("MiraCal Plus")]
		MiraCalPlus = 4,

		[EnumMember]
		[Description("DSM")]
		DSM = 5,

		[EnumMember]
		[Description("WinDataBack")]
		WinDataBack = 6,

		[EnumMember]
		[Description("Retail Suite")]
		RetailSuite = 7,

		[EnumMember]
		[Description("DocGenerator")]
		DocGenerator = 8,
	}
}
