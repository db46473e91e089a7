/*
 * Root of the entity hierarchy, giving every entity a default-pass Validate and a null-aware value
 * comparison.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Business.Core
{
	public abstract class EntityBase : IValidate
	{
		protected EntityBase() {}

		public virtual ValidationResult Validate()
		{
			return new ValidationResult { IsValid = true };
		}

		public bool ValuesEqual(object left, object right)
		{
			if (left == null && right != null)
			{
				return false;
			}

			if (left != null && right == null)
			{
				return false;
			}

			// At this point both values are null or both are non-null, and two nulls count as
			// equal.
			return left == null || left.Equals(right);
		}
	}
}
