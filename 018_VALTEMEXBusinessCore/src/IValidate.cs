/*
 * Contract for objects that check themselves and report a ValidationResult.
 */
namespace VALTEMEX.Business.Core
{
	public interface IValidate
	{
		ValidationResult Validate();
	}
}
