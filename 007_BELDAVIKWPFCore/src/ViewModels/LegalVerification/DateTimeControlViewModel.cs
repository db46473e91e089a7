/*
 * Date control whose default date is today moved by a number of months, plus a validator that
 * demands a date only when the control is marked Required.
 */
using System;
using FluentValidation;
using VALTEMEX.WPF.Core.Attributes;
using VALTEMEX.WPF.Core.Common;
using BELDAVIK.WPF.Core.Common;
using BELDAVIK.WPF.Core.ViewModels.LegalVerification.Base;

namespace BELDAVIK.WPF.Core.ViewModels.LegalVerification
{
    public class DateTimeControlViewModel : ControlViewModel<DateTime?>
    {
        /// <summary>
        /// DefaultValueParameter means default value from control
        /// </summary>
        private int? _DefaultValueParameter;
        public int? DefaultValueParameter
        {
            get{ return _DefaultValueParameter ; }
            set{ _DefaultValueParameter=value;}
        }
        public DateTime DefaultDateTime
        {
            // A null parameter counts as zero months. For example, -2 gives today minus two
            // months, and null gives today.
            get { return DateTime.Today.AddMonths(DefaultValueParameter ?? 0); }
        }
    }
    public class DateTimeControlViewModelValidation : AbstractValidator<DateTimeControlViewModel>
    {
        private string DateTimeNotNullMsg;

        public DateTimeControlViewModelValidation()
        {
            // The message is looked up once, when the validator is built, so every later
            // validation run reuses that text.
            DateTimeNotNullMsg = TranslationDictionary.GetText("LEGALVERIFICATION_DATE_REQUIRED");

            // NotEmpty fails on a null date, and the rule runs only for controls whose Required is
            // true.
            RuleFor(x => x.Value).NotEmpty().When(x => x.Required).WithMessage(DateTimeNotNullMsg);
        }
    }
}
