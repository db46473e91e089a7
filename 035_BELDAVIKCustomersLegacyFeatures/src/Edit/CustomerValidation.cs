/*
 * Holds FluentValidation rules shared by customer edit validators. Each name and address field of
 * a CustomerViewModel subtype is checked against one shared pattern, and every failure reports the
 * same translated syntax message. Both the pattern and the message are read once in the
 * constructor, so derived validators get these rules simply by constructing the base and may add
 * their own.
 */
using System.Linq.Expressions;
using BELDAVIK.WPF.Core.Common;
using BELDAVIK.WPF.Core.FormValidation;
using FluentValidation;

namespace BELDAVIK.Customers.Legacy.Features.Edit
{
    public abstract class CustomerValidation<T> : AbstractValidator<T> where T : CustomerViewModel
    {
        /// <summary>
        /// The pattern and message are fixed for the validator's lifetime from construction onward.
        /// </summary>
        private readonly string _customerValidationRegex;
        private readonly string _customerValidationRegexMsg;

        protected CustomerValidation()
        {
            _customerValidationRegex = RegexValidationExpression.SAPAttributeRegexExpression;
            _customerValidationRegexMsg = TranslationDictionary.GetText("MESSAGE_PROPERTY_INCORRECT_SYNTAX");

            // Unlike the fields below, this rule has no emptiness guard, so an empty location
            // number is still tested against the pattern.
            RuleFor(x => x.CustomerLocationNumber).Matches(_customerValidationRegex).WithMessage(_customerValidationRegexMsg);

            // The When guard skips null or empty names, so a blank field never fails on syntax.
            // The same guard repeats for each field below.
            RuleFor(x => x.Name).Matches(_customerValidationRegex).When(x => !string.IsNullOrEmpty(x.Name))
                .WithMessage(_customerValidationRegexMsg);

            RuleFor(x => x.Address1).Matches(_customerValidationRegex).When(x => !string.IsNullOrEmpty(x.Address1))
                .WithMessage(_customerValidationRegexMsg);

            RuleFor(x => x.Address2).Matches(_customerValidationRegex).When(x => !string.IsNullOrEmpty(x.Address2))
                .WithMessage(_customerValidationRegexMsg);

            RuleFor(x => x.City).Matches(_customerValidationRegex).When(x => !string.IsNullOrEmpty(x.City))
                .WithMessage(_customerValidationRegexMsg);

            RuleFor(x => x.StateProvince).Matches(_customerValidationRegex).When(x => !string.IsNullOrEmpty(x.StateProvince))
                .WithMessage(_customerValidationRegexMsg);

            RuleFor(x => x.Country).Matches(_customerValidationRegex).When(x => !string.IsNullOrEmpty(x.Country))
                .WithMessage(_customerValidationRegexMsg);
            
            RuleFor(x => x.PostalCode).Matches(_customerValidationRegex).When(x => !string.IsNullOrEmpty(x.PostalCode))
                .WithMessage(_customerValidationRegexMsg);
        }
    }
}
