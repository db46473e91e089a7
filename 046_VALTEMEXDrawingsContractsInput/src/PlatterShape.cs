/*
 * Three platter shapes; Square is the zero default.
 */
namespace VALTEMEX.Drawings.Contracts.Input
{
	public enum PlatterShape
	{
		Square,
		Round,
		Rectangle
	}
}
