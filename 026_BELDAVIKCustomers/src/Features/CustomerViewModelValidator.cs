/*
 * Builds the FluentValidation rule set for a CustomerViewModel. CustomerLocationNumber, Name and
 * Address1 must be non-empty, and the text fields below must avoid a small set of forbidden
 * characters. ServiceEmailAddress must have email form, but only when filled in. All rules are
 * registered in the constructor, so they exist as soon as the validator is created.
 */
using BELDAVIK.WPF.Core.Common;
using FluentValidation;

namespace BELDAVIK.Customers.Features
{
    public class CustomerViewModelValidator : AbstractValidator<CustomerViewModel>
    {
        private readonly string _customerValidationRegexMsg;

        public CustomerViewModelValidator() {
            // Fetched once when the validator is built, then attached through WithMessage to every
            // Matches rule below.
            _customerValidationRegexMsg = TranslationDictionary.GetText("MESSAGE_PROPERTY_INCORRECT_SYNTAX");

            // The Matches pattern used below rejects any value containing a pipe, double quote,
            // tab, carriage return or line feed. Unlike $, \z anchors at the true end, so a
            // trailing newline is not accepted either. Example: "Main St 5" passes, "A|B" fails.
            RuleFor(x => x.CustomerLocationNumber).NotEmpty();
            // The When guard and the "^\z|" branch both let empty values pass this rule. This way a
            // blank required field is reported only by NotEmpty, not twice.
            RuleFor(x => x.CustomerLocationNumber).Matches("^\\z|^[^|\"\t\r\n]+\\z").When(x => !string.IsNullOrEmpty(x.CustomerLocationNumber)).WithMessage(_customerValidationRegexMsg);
            RuleFor(x => x.Name).NotEmpty();
            RuleFor(x => x.Name).Matches("^\\z|^[^|\"\t\r\n]+\\z").When(x => !string.IsNullOrEmpty(x.Name)).WithMessage(_customerValidationRegexMsg);
            RuleFor(x => x.Name2).Matches("^\\z|^[^|\"\t\r\n]+\\z").When(x => !string.IsNullOrEmpty(x.Name2)).WithMessage(_customerValidationRegexMsg);
            RuleFor(x => x.Name3).Matches("^\\z|^[^|\"\t\r\n]+\\z").When(x => !string.IsNullOrEmpty(x.Name3)).WithMessage(_customerValidationRegexMsg);
            RuleFor(x => x.Name4).Matches("^\\z|^[^|\"\t\r\n]+\\z").When(x => !string.IsNullOrEmpty(x.Name4)).WithMessage(_customerValidationRegexMsg);
            RuleFor(x => x.Address1).NotEmpty();
            RuleFor(x => x.Address1).Matches("^\\z|^[^|\"\t\r\n]+\\z").When(x => !string.IsNullOrEmpty(x.Address1)).WithMessage(_customerValidationRegexMsg);
            RuleFor(x => x.Address2).Matches("^\\z|^[^|\"\t\r\n]+\\z").When(x => !string.IsNullOrEmpty(x.Address2)).WithMessage(_customerValidationRegexMsg);
            RuleFor(x => x.Address3).Matches("^\\z|^[^|\"\t\r\n]+\\z").When(x => !string.IsNullOrEmpty(x.Address3)).WithMessage(_customerValidationRegexMsg);
            RuleFor(x => x.Address4).Matches("^\\z|^[^|\"\t\r\n]+\\z").When(x => !string.IsNullOrEmpty(x.Address4)).WithMessage(_customerValidationRegexMsg);
            RuleFor(x => x.Address5).Matches("^\\z|^[^|\"\t\r\n]+\\z").When(x => !string.IsNullOrEmpty(x.Address5)).WithMessage(_customerValidationRegexMsg);
            // No WithMessage is given here, so FluentValidation's default email message is shown
            // rather than the translated syntax message.
            RuleFor(x => x.ServiceEmailAddress).EmailAddress().When(x => !string.IsNullOrEmpty(x.ServiceEmailAddress));
            // These rules check the view model's CountryText and StateProvinceText properties, not
            // the Country and StateProvince names used in CustomerDetails.
            RuleFor(x => x.CountryText).Matches("^\\z|^[^|\"\t\r\n]+\\z").When(x => !string.IsNullOrEmpty(x.CountryText)).WithMessage(_customerValidationRegexMsg);
            RuleFor(x => x.StateProvinceText).Matches("^\\z|^[^|\"\t\r\n]+\\z").When(x => !string.IsNullOrEmpty(x.StateProvinceText)).WithMessage(_customerValidationRegexMsg);
            RuleFor(x => x.City).Matches("^\\z|^[^|\"\t\r\n]+\\z").When(x => !string.IsNullOrEmpty(x.City)).WithMessage(_customerValidationRegexMsg);
            RuleFor(x => x.PostalCode).Matches("^\\z|^[^|\"\t\r\n]+\\z").When(x => !string.IsNullOrEmpty(x.PostalCode)).WithMessage(_customerValidationRegexMsg);
        }
    }
}
