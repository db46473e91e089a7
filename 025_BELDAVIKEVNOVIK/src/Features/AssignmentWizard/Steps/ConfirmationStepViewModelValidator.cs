/*
 * Declares the FluentValidation rules for the confirmation step view model. The rules read its
 * properties, including inherited signature fields and the underlying Confirmation object.
 * Conditional rules use When guards that mirror what the step shows.
 */
using System;
using BELDAVIK.Core.Extensions;
using BELDAVIK.WPF.Core.Common;
using DSMUtilities.Localization;
using FluentValidation;
using VALTEMEX.Core;

namespace BELDAVIK.EVNOVIK.Features.AssignmentWizard.Steps;

public class ConfirmationStepViewModelValidator : AbstractValidator<ConfirmationStepViewModel>
{
    public ConfirmationStepViewModelValidator()
    {
        RuleFor(x => x.IsJobComplete).NotNull();

        // The end time must lie between the start and one hour after the current time. For
        // example, with a start of 08:00 and a current time of 14:00, anything from 08:00 to 15:00
        // passes.
        RuleFor(x => x.ServiceEndTime).NotNull()
            .WithName(TranslationSupport.GetText("EVNOVIK_CSA_SERVICE_END"))
            .Must((vm, x) =>
            {
                return x >= vm.ServiceStartDate &&
                       x <= DateTime.Now.AddHours(1);
            })
            .WithMessage(TranslationDictionary.GetText("EVNOVIK_VALIDATION_SERVICE_END"));

        RuleFor(x => x.Duration)
            .GreaterThan(0)
            .WithName(TranslationSupport.GetText("EVNOVIK_CSA_SERVICE_DURATION"));
        // The duration must fit in the span from the start rounded down to the end rounded up. If
        // rounding gives 08:00 and 10:30, the span is 2.5 hours and a duration of 3 fails. The
        // When guard makes sure ServiceEndDate has a value before .Value is read.
        RuleFor(x => x.Duration)
            .Must((vm, dur) =>
            {
                return dur > 0 && (vm.ServiceEndDate.Value.RoundUpNearestTime()
                            - vm.Confirmation.ServiceStartDate.RoundDownNearestTime()
                        ).TotalHours >= dur;
            })
            .When(x => x.ServiceEndTime.HasValue && x.ServiceStartDate.HasValue)
            .WithMessage(TranslationDictionary.GetText("EVNOVIK_VALIDATION_SERVICE_DURATION"));

        RuleFor(x => x.WaitTime)
            .GreaterThanOrEqualTo(0)
            .WithName(TranslationSupport.GetText("EVNOVIK_CSA_TIME_TO_WAIT"));

        // Length(0, 35) limits the text to 35 characters; FluentValidation's length check does not
        // fail on null.
        RuleFor(x => x.ExternalReference)
            .Length(0, 35);

        RuleFor(x => x.CustomerSignatureName)
            .NotEmpty()
            .Length(1, 80)
            .WithName(TranslationSupport.GetText("EVNOVIK_SIGNATURE_CUSTOMER_NAME"));

        RuleFor(x => x.CustomerSignatureReason)
            .NotNull()
            .When(x => x.CustomerSignatureNotRequired)
            .WithName(TranslationSupport.GetText("EVNOVIK_SIGNATURE_NOT_CAPTURED_REASON"));

        // Required only when the job is marked incomplete, which is when the step shows this
        // question.
        RuleFor(x => x.RequestedNewAssignment)
            .NotNull()
            .When(x => x.IsJobComplete is false);

        RuleFor(x => x.Language).NotNull();
    }
}
