using System.Collections.Generic;

namespace VALTEMEX.Business.Core
{
	public class ValidationResult
	{
		/// <summary>
		/// AddMessage writes only here; ValidationMessages never reads this list.
		/// </summary>
		private readonly IList<ValidationMessage> _validationMessages;

		public ValidationResult()
		{
			_validationMessages = new List<ValidationMessage>();
		}

		public bool IsValid { get; set; }

		public IEnumerable<ValidationMessage> ValidationMessages { get; set; }

		public void AddMessage(ValidationMessage message)
		{
			_validationMessages.Add(message);
		}
	}
}
