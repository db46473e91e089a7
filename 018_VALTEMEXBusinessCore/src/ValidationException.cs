/*
 * Exception that carries a ValidationResult, readable through ErrorResult but set only by the
 * constructor.
 */
using System;

namespace VALTEMEX.Business.Core
{
	public class ValidationException : Exception
	{
		public ValidationException(ValidationResult result)
		{
			ErrorResult = result;
		}

		public ValidationResult ErrorResult { get; private set; }
	}
}
