/*
 * View model for a date option that holds its name, description, required flag, value and a
 * default offset in months, raising notifications when they change. Its validator demands a value
 * only when the option is required.
 */
using System;
using System.Linq.Expressions;
using DSMUtilities.Localization;
using FluentValidation;
using GalaSoft.MvvmLight;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace BELDAVIK.EVNOVIK.Features.LegalVerification
{
    public class LegalVerificationActionOptionTypeDateViewModel : LegalVerificationActionOptionBaseType
    {
        private readonly string _dataType;
        private string _name;
        private string _description;
        private bool _required;
        private DateTime? _value;
        private int? _defaultValue;

        public override string DataType => _dataType;

        public override string Name
        {
            get { return _name; }
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal))
                    return;

                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        public override bool Required
        {
            get { return _required; }
            set
            {
                if (Equals(_required, value)) return;
                _required = value;
                RaisePropertyChanged("Required");
            }
        }

        /// <summary>
        /// Months to add to the current time when no date is given; null counts as 0.
        /// </summary>
        public int DefaultValue => _defaultValue.HasValue ? Convert.ToInt32(_defaultValue) : 0;

        public DateTime? Value
        {
            get { return _value; }
            set
            {
                // The equality check runs before defaulting, so setting null while the value is
                // already null leaves it null.
                if (Nullable.Equals(_value, value))
                    return;

                // A cleared date is replaced by now plus DefaultValue months rather than stored as
                // null; with DefaultValue 3 it lands three months ahead.
                _value = !value.HasValue ? DateTime.Now.AddMonths(DefaultValue) : value;
                RaisePropertyChanged("Value");
                RaisePropertyChanged(() => Value);
            }
        }

        public override string Description
        {
            get { return _description; }
            set
            {
                if (string.Equals(_description, value, StringComparison.Ordinal))
                    return;

                _description = value;
                RaisePropertyChanged("Description");
            }
        }

        public LegalVerificationActionOptionTypeDateViewModel(string name, bool required, string description, int? defaultValue, DateTime? value)
        {
            _dataType = "DateTime";
            _name = name;
            _required = required;
            _defaultValue = defaultValue;
            // The constructor stores the value as given, so a null here stays null without the
            // default applied.
            _value = value;
            _description = description;
            InitValidation();
        }
    }

    public class LegalVerificationActionOptionTypeDateViewModelValidator : AbstractValidator<LegalVerificationActionOptionTypeDateViewModel>
    {
        public LegalVerificationActionOptionTypeDateViewModelValidator()
        {
            // NotEmpty rejects null and DateTime's default value; the rule applies only while
            // Required is true, with its message looked up by translation key.
            RuleFor(x => x.Value).NotEmpty()
                .When(x => x.Required)
                .WithMessage(TranslationSupport.GetText("LEGALVERIFICATION_DATE_REQUIRED"));
        }
    }
}
