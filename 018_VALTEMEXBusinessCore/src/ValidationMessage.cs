/*
 * One validation finding: a key, message text and the entity concerned.
 */
namespace VALTEMEX.Business.Core
{
	public class ValidationMessage
	{
		public string Key { get; set; }
		public string Message { get; set; }
		public EntityBase Entity { get; set; }
	}
}
