/*
 * Validation rule that accepts null, or any value whose string form matches an email-shaped
 * pattern, and otherwise fails with a fixed message.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace VALTEMEX.WPF.Core.Validators
{
    public class IsEmailValidationRule : ValidationRule
    {
        #region Constants

        private const String IsNotEmail = "Input must be an email";
        private const String EmailRegex = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" +
                                          @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\" +
                                          @".)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";

        #endregion

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {

            ValidationResult result = new ValidationResult(isValid: true, errorContent: null);
            if (value == null)
                return result;

            return !(IsEmail(value.ToString())) ? new ValidationResult(isValid: false, errorContent: IsNotEmail) : result;
        }

        #region private Methods

        private static Boolean IsEmail(string inputEmail)
        {
            return new Regex(EmailRegex).IsMatch(inputEmail);
        }

        #endregion
    }
}
