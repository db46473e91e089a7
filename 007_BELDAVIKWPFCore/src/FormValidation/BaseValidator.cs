using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Controls;
using BELDAVIK.WPF.Core.Common;

namespace BELDAVIK.WPF.Core.FormValidation
{
    /// <summary>
    /// Used as base Validation class for all validators
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1053:StaticHolderTypesShouldNotHaveConstructors")]
    public abstract class BaseValidator : ValidationRule
    {
        private string errorMsg = "";
        private bool isRequired;

        /// <summary>
        /// Allows derived classes to validate control text
        /// </summary>
        /// <param name="controlText"></param>
        /// <returns></returns>
        public abstract bool PerformValidation(string controlText);

        /// <summary>
        /// Makes sure the control bound has valid data
        /// </summary>
        /// <param name="value"></param>
        /// <param name="cultureInfo"></param>
        /// <returns></returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // null becomes empty text, so null and "" are handled the same.
            var controlText = value != null ? value.ToString() : string.Empty;

            // Empty input is settled here: it passes when not Required and fails when Required.
            // PerformValidation therefore never receives empty text.
            if (!Required)
            {
                if (controlText == string.Empty)
                    return new ValidationResult(true, null);
            }
            else
            {
                if (controlText == string.Empty)
                    return new ValidationResult(false, ErrorMessage);
            }

            return PerformValidation(controlText) ? new ValidationResult(true, null) : new ValidationResult(false, ErrorMessage);
        }

        protected BaseValidator()
        {}

        /// <summary>
        /// When true, validator will treat a Control empty or null
        /// value as an error. When false the Control empty or null
        /// value will be treated as a success
        /// </summary>
        public bool Required
        {
            get { return isRequired; }
            set { isRequired = value; }
        }

        /// <summary>
        /// The message that describes the validation error
        /// </summary>
        public string ErrorMessage
        {
            // The stored text is treated as a key and is translated through TranslationDictionary
            // on every read, not when set.
            get { return TranslationDictionary.GetText(errorMsg); }
            set { errorMsg = value; }
        }

    }
}
