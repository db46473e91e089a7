/*
 * Lists three dimensioning test kinds; Accuracy is the zero default.
 */
namespace VALTEMEX.Drawings.Contracts.Input
{
	public enum DimensioningTestType
	{
		Accuracy,
		Performance,
		ClippingZone
	}
}
