/*
 * Defines FluentValidation rules for the lead wizard view model. Every rule except the e-mail one
 * names a property but decides the result from a matching flag on the view model itself, ignoring
 * the value passed in. So the real checks live in those flags, and this class only maps each one
 * to the property that reports the failure.
 */
using System.Linq;
using FluentValidation;

namespace BELDAVIK.Leads.ViewModel
{
    /// <summary>
    /// Validator for lead obtained from the lead wizard view
    /// </summary>
    public class LeadWizardViewValidator : FluentValidation.AbstractValidator<LeadWizardViewModel>
    {
        /// <summary>
        /// constructor
        /// </summary>
        public LeadWizardViewValidator()
        {
            // The lambda ignores p, the property value; the result is whatever
            // IsContactFirstNameValid returns when validation runs, and any failure is reported
            // against ContactFirstName.
            RuleFor(x => x.ContactFirstName).Must((vm, p) => vm.IsContactFirstNameValid);

            RuleFor(x => x.ContactLastName).Must((vm, p) => vm.IsContactLastNameValid);

            RuleFor(x => x.ContactPhone).Must((vm, p) => vm.IsContactDataValid);

            // E-mail is optional: a null or empty value skips the check entirely, while any other
            // value must pass FluentValidation's e-mail address format check.
            RuleFor(x => x.ContactEmail).EmailAddress().When(x => !string.IsNullOrEmpty(x.ContactEmail));

            RuleFor(x => x.SelectedType).Must((vm, p) => vm.IsSelectedTypeValid);

            RuleFor(x => x.SelectedUrgency).Must((vm, p) => vm.IsSelectedUrgencyValid);

            RuleFor(x => x.SelectedDivision).Must((vm, p) => vm.IsSelectedDivisionValid);

            RuleFor(x => x.Notes).Must((vm, p) => vm.IsNotesValid);

            RuleFor(x => x.OtherProduct).Must((vm, p) => vm.IsProductValid);

            RuleFor(x => x.SelectedServices).Must((vm, p) => vm.IsSelectedServicesValid);

            RuleFor(x => x.SelectedCondition).Must((vm, p) => vm.IsSelectedConditionValid);
        }
    }
}
