/*
 * Validation rule that checks the length of a value's string form against optional minimum and
 * maximum bounds, choosing one of three messages by which bounds are set.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace VALTEMEX.WPF.Core.Validators
{
    public class StringLengthValidationRule : ValidationRule
    {
        #region Constants

        private const String BetweenLengthError = "Field input must be between {0} and {1} characters";
        private const String MaximumLengthError = "Field input must be less than or equal to {0} characters.";
        private const String MinimumLengthError = "Field input must be greater than or equal to {0} characters.";

        #endregion

        #region Properties

        /// <summary>
        /// -1 marks the bound as unset; any value of zero or less disables it.
        /// </summary>
        private Int32 minimumLength = -1;

        public Int32 MinimumLength
        {
            get { return minimumLength; }
            set { minimumLength = value; }
        }

        private Int32 maximumLength = -1;

        public Int32 MaximumLength
        {
            get { return maximumLength; }
            set { maximumLength = value; }
        }

        #endregion

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var result = new ValidationResult(true, null);

            // value must not be null, since ToString is called on it.
            var valueAsString = value.ToString();

            // With both bounds set, one combined message is used: for MinimumLength 3 and
            // MaximumLength 5, "ab" gives "Field input must be between 3 and 5 characters".
            if (MaximumLength > 0 && MinimumLength > 0 && (valueAsString.Length < MinimumLength || valueAsString.Length > MaximumLength))
            {
                result = new ValidationResult(false, String.Format(BetweenLengthError, MinimumLength, MaximumLength));
            }
            else if (MaximumLength > 0 && valueAsString.Length > MaximumLength)
            {
                // Reached when only a maximum is set: with MaximumLength 5, "abcdef" fails with
                // the maximum message.
                result = new ValidationResult(false, String.Format(MaximumLengthError, MaximumLength));
            }
            else if (MinimumLength > 0 && valueAsString.Length < MinimumLength)
            {
                result = new ValidationResult(false, String.Format(MinimumLengthError, MinimumLength));
            }

            return result;
        }
    }
}
