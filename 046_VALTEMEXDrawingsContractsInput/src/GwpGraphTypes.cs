/*
 * Graph outcome kinds, each except None tagged with a Description string.
 */
using System.ComponentModel;

namespace VALTEMEX.Drawings.Contracts.Input
{
	public enum GwpGraphTypes
	{
		None,
		[Description("Pass")] Pass,
		[Description("Fail")] Fail,
		[Description("PassButSafteyFactorNotMet")] PassButSafteyFactorNotMet,
		/// <summary>
		/// This member and ToleranceNotSpecified share one Description text, so a lookup by text
		/// cannot tell them apart.
		/// </summary>
		[Description("NetWeightOrToleranceNotSpecified")] NetWeightNotSpecified,
		[Description("NetWeightOrToleranceNotSpecified")] ToleranceNotSpecified,
		[Description("MinWeightExceedsMaxCapacity")] MinWeightExceedsMaxCapacity
	}
}
