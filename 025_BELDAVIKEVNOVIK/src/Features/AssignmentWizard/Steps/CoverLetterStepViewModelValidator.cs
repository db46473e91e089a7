/*
 * FluentValidation rules for the cover-letter step: the customer name is required only when a
 * customer signature is required, technicians and services must be non-null with bounded length,
 * and both dates must be present with the start on or before the end.
 */
using FluentValidation;
using DSMUtilities.Localization;

namespace BELDAVIK.EVNOVIK.Features.AssignmentWizard.Steps
{
    public class CoverLetterStepViewModelValidator : AbstractValidator<CoverLetterStepViewModel>
    {
        public CoverLetterStepViewModelValidator()
        {
            // Skipped entirely when no customer signature is required, so an empty name then
            // passes.
            this.RuleFor(x => x.CustomerSignatureName)
                .NotEmpty()
                .Length(1,80)
                .When(x => !x.CustomerSignatureNotRequired)
                .WithName(TranslationSupport.GetText("EVNOVIK_SIGNATURE_CUSTOMER_NAME"));

            this.RuleFor(x => x.Technicians)
                .NotNull()
                .Length(1, 255);

            this.RuleFor(x => x.Services)
                .NotNull()
                .Length(1, 1024);

            // Only the date parts are compared, so a start at 10:00 and an end at 08:00 on the
            // same day still passes. Each date rule fails when either date is missing, so one
            // missing date flags both fields.
            this.RuleFor(x => x.StartDate)
                .NotNull()
                .Must((x, y) =>
                {
                    if (y.HasValue && x.EndDate.HasValue)
                    {
                        return y.Value.Date <= x.EndDate.Value.Date;
                    }
                    return false;
                });

            this.RuleFor(x => x.EndDate)
                .NotNull()
                .Must((x, y) =>
                {
                    if (y.HasValue && x.StartDate.HasValue)
                    {
                        return y.Value.Date >= x.StartDate.Value.Date;
                    }
                    return false;
                });
        }
    }
}
