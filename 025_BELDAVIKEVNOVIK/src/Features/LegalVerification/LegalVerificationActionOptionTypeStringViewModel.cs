/*
 * View model for a text option with notifying name, description, required flag and value, plus a
 * validator that demands a non-blank value only for required options.
 */
using System;
using System.Linq.Expressions;
using DSMUtilities.Localization;
using FluentValidation;
using GalaSoft.MvvmLight;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace BELDAVIK.EVNOVIK.Features.LegalVerification
{
    public class LegalVerificationActionOptionTypeStringViewModel : LegalVerificationActionOptionBaseType
    {
        private readonly string _dataType;
        private string _name;
        private string _description;
        private bool _required;
        private string _value;

        public override string DataType => _dataType;

        /// <summary>
        /// Name and Description compare ordinally and raise a notification only on a real change.
        /// </summary>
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

        public string Value
        {
            get { return _value; }
            set
            {
                // Ordinal comparison, so a change of case alone counts as a new value.
                if (string.Equals(_value, value, StringComparison.Ordinal))
                    return;

                // Setting null over a non-null value stores an empty string.
                _value = value ?? string.Empty;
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

        public LegalVerificationActionOptionTypeStringViewModel(string name, bool required, string description, string value)
        {
            _dataType = "String";
            _name = name;
            _required = required;
            // Unlike the setter, the constructor keeps a null value as null.
            _value = value;
            _description = description;
            InitValidation();
        }
    }

    public class LegalVerificationActionOptionTypeStringViewModelValidator :
        AbstractValidator<LegalVerificationActionOptionTypeStringViewModel>
    {
        public LegalVerificationActionOptionTypeStringViewModelValidator()
        {
            // NotEmpty rejects null, empty and whitespace-only strings, so a required option
            // holding only spaces fails; optional ones always pass this rule.
            RuleFor(x => x.Value).NotEmpty()
                .When(x => x.Required)
                .WithMessage(TranslationSupport.GetText("LEGALVERIFICATION_TEXTBOX_REQUIRED"));
        }
    }
}
