/*
 * Validation rule that passes when the value's string form parses as a Double and fails with a
 * fixed message otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace VALTEMEX.WPF.Core.Validators
{
    public class IsNumericValidationRule : ValidationRule
    {
        private const String IsNotNumericError = "Input must be a number";

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            Double result;
            var response = new ValidationResult(true, null);

            // Parsing uses the current culture rather than the cultureInfo argument, and a null
            // value throws here.
            if (!Double.TryParse(value.ToString(), out result))
            {
                response = new ValidationResult(false, IsNotNumericError);
            }

            return response;
        }
    }
}
