/*
 * Validation outcome: a validity flag plus a message list that the setter refills and AddMessage
 * appends to.
 */
using System.Collections.Generic;

namespace VALTEMEX.Business.Core
{
	public class ValidationResult
	{
		/// <summary>
		/// Backing list for ValidationMessages; AddMessage appends here.
		/// </summary>
		private readonly IList<ValidationMessage> _validationMessages;

		public ValidationResult()
		{
			_validationMessages = new List<ValidationMessage>();
		}

		public bool IsValid { get; set; }

		public IEnumerable<ValidationMessage> ValidationMessages
		{
			get { return _validationMessages; }
			set
			{
				// Copies the input first, so assigning the getter's own list back isn't emptied by
				// Clear before it's read; null leaves the list empty.
				var items = value == null ? new List<ValidationMessage>() : new List<ValidationMessage>(value);
				_validationMessages.Clear();
				foreach (var item in items)
					_validationMessages.Add(item);
			}
		}

		public void AddMessage(ValidationMessage message)
		{
			_validationMessages.Add(message);
		}
	}
}
