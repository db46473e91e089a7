/*
 * Validates the lead-generation view model: both contact names are required, a given email must be
 * well-formed, and phone and email share one translated error whenever the view model flags its
 * contact data invalid.
 */
using System;
using BELDAVIK.WPF.Core.Common;
using FluentValidation;

namespace BELDAVIK.EVNOVIK.Features.AutomaticLead
{
    public class AutomaticLeadGenerationViewModelValidator : AbstractValidator<AutomaticLeadGenerationViewModel>
    {
        public AutomaticLeadGenerationViewModelValidator()
        {
            RuleFor(x => x.ContactFirstName).NotEmpty().WithName(TranslationDictionary.GetText("EVNOVIK_LEAD_GENERATION_CONTACT_FIRSTNAME"));
            RuleFor(x => x.ContactLastName).NotEmpty().WithName(TranslationDictionary.GetText("EVNOVIK_LEAD_GENERATION_CONTACT_LASTNAME"));

            // The phone value is ignored; the rule passes only when the view model's contact-data
            // flag is true.
            RuleFor(x => x.ContactPhone).Must((vm, p) => { return (vm.IsContactDataValid == true); }).WithMessage(TranslationDictionary.GetText("EVNOVIK_LEAD_GENERATION_CONTACT_EMAILPHONE_VALIDATION"));
            // When guards only the format check before it, so an empty email skips that check but
            // the later Must still runs.
            RuleFor(x => x.ContactEmail).EmailAddress().When(y => !String.IsNullOrEmpty(y.ContactEmail)).WithName(TranslationDictionary.GetText("EVNOVIK_LEAD_GENERATION_CONTACT_EMAIL")).Must((vm, p) => { return (vm.IsContactDataValid == true); }).WithMessage(TranslationDictionary.GetText("EVNOVIK_LEAD_GENERATION_CONTACT_EMAILPHONE_VALIDATION"));
        }

    }
}
