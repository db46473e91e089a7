/*
 * Checks a customer form's model with FluentValidation before it is sent on. The location number,
 * primary name, primary address and city must be filled in. The location number and every other
 * text field shown here must also match one shared pattern from RegexValidationExpression. Fields
 * left blank skip the pattern check. All pattern failures report the same translated message.
 */
using System.Linq.Expressions;
using BELDAVIK.WPF.Core.FormValidation;
using FluentValidation;
using BELDAVIK.WPF.Core.Common;

namespace BELDAVIK.Customers.Legacy.Features.Edit
{
    /// <summary>
    /// Abstract, so a concrete subclass picks the view-model type; the rules are all registered in
    /// the constructor.
    /// </summary>
    public abstract class CustomerSAPValidation<T> : AbstractValidator<T> where T : CustomerSAPViewModel
    {
        private readonly string _customerValidationRegex;
        private readonly string _customerValidationRegexMsg;

        protected CustomerSAPValidation()
        {
            _customerValidationRegex = RegexValidationExpression.SAPAttributeRegexExpression;
            // The message is looked up once, when the validator is built, and then shared by every
            // pattern rule.
            _customerValidationRegexMsg = TranslationDictionary.GetText("MESSAGE_PROPERTY_INCORRECT_SYNTAX"); 
            // WithMessage attaches only to the Matches check, so an empty location number fails
            // NotEmpty with FluentValidation's default text instead.
            RuleFor(x => x.CustomerLocationNumber).NotEmpty().Matches(_customerValidationRegex).WithMessage(_customerValidationRegexMsg);
            
            RuleFor(x => x.NameProposed).NotEmpty();
            // The When guard skips the pattern when the name is null or empty, so a blank name is
            // reported by NotEmpty alone on the line above.
            RuleFor(x => x.NameProposed).Matches(_customerValidationRegex).WithMessage(_customerValidationRegexMsg).When(x => !string.IsNullOrEmpty(x.NameProposed));
            // Optional fields such as Name2 to Name4 have no NotEmpty rule: blank passes, and any
            // text must match the pattern.
            RuleFor(x => x.Name2Proposed).Matches(_customerValidationRegex).WithMessage(_customerValidationRegexMsg).When(x => !string.IsNullOrEmpty(x.Name2Proposed));
            RuleFor(x => x.Name3Proposed).Matches(_customerValidationRegex).WithMessage(_customerValidationRegexMsg).When(x => !string.IsNullOrEmpty(x.Name3Proposed));
            RuleFor(x => x.Name4Proposed).Matches(_customerValidationRegex).WithMessage(_customerValidationRegexMsg).When(x => !string.IsNullOrEmpty(x.Name4Proposed));

            RuleFor(x => x.AddressProposed).NotEmpty();
            RuleFor(x => x.AddressProposed).Matches(_customerValidationRegex).WithMessage(_customerValidationRegexMsg).When(x => !string.IsNullOrEmpty(x.AddressProposed));
            RuleFor(x => x.Address2Proposed).Matches(_customerValidationRegex).WithMessage(_customerValidationRegexMsg).When(x => !string.IsNullOrEmpty(x.Address2Proposed));
            RuleFor(x => x.Address3Proposed).Matches(_customerValidationRegex).WithMessage(_customerValidationRegexMsg).When(x => !string.IsNullOrEmpty(x.Address3Proposed));
            RuleFor(x => x.Address4Proposed).Matches(_customerValidationRegex).WithMessage(_customerValidationRegexMsg).When(x => !string.IsNullOrEmpty(x.Address4Proposed));
            RuleFor(x => x.Address5Proposed).Matches(_customerValidationRegex).WithMessage(_customerValidationRegexMsg).When(x => !string.IsNullOrEmpty(x.Address5Proposed));
            RuleFor(x => x.CityProposed).NotEmpty();
            RuleFor(x => x.CityProposed).Matches(_customerValidationRegex).WithMessage(_customerValidationRegexMsg).When(x => !string.IsNullOrEmpty(x.CityProposed));
            RuleFor(x => x.PostalCodeProposed).Matches(_customerValidationRegex).WithMessage(_customerValidationRegexMsg).When(x => !string.IsNullOrEmpty(x.PostalCodeProposed));

            RuleFor(x => x.ServiceEmailAddressProposed).Matches(_customerValidationRegex).WithMessage(_customerValidationRegexMsg).When(x => !string.IsNullOrEmpty(x.ServiceEmailAddressProposed));
        }
    }
}
