/*
 * Validation rule that fails with the public error message when the value is null or its string
 * form is empty or only whitespace, such as "   ", and passes otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace VALTEMEX.WPF.Core.Validators
{
    public class IsNotNullOrWhitespaceValidationRule : ValidationRule
    {

        #region Constants

        public const String IsNullOrWhitespaceError = "Field input cannot be blank.";

        #endregion

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var result = new ValidationResult(true, null);

            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                result = new ValidationResult(false, IsNullOrWhitespaceError);

            return result;
        }
    }
}
