/*
 * Validates the wizard's summary step: the ship-to flag must be true, travel start must not come
 * after travel end, and service must start after travel ends, before its own end and no later than
 * one hour from now. A truck id of one to ten digits is required when a heavy-duty test truck is
 * chosen. FluentValidation runs every rule on each call and collects all failures, and the
 * messages come from the translation lookup.
 */
using BELDAVIK.WPF.Core.Common;
using DSMUtilities.Localization;
using FluentValidation;
using System;

namespace BELDAVIK.EVNOVIK.Features.AssignmentWizard.Steps
{
    public class SummaryStepViewModelValidator : AbstractValidator<SummaryStepViewModel>
    {
        public SummaryStepViewModelValidator()
        {
            // Passes only when the flag is true; the lambda reads the property from the view model
            // instead of its value parameter, with the same result.
            RuleFor(x => x.IsShipToCustomerValid)
                .Must((vm, isValid) => vm.IsShipToCustomerValid);

            // The When guard makes NotNull and the range check run only once a start date exists.
            // If either side is a nullable with no value, the lifted comparison yields false, so a
            // start with no end fails.
            RuleFor(x => x.TravelStartDate)
                .NotNull()
                .Must((vm, y) =>
                {
                    if (y <= vm.TravelEndDate)
                        return true;
                    else
                        return false;
                })
                .WithMessage(TranslationDictionary.GetText("EVNOVIK_VALIDATION_TRAVEL_START"))
                .When(y => y.TravelStartDate != null); ;

            RuleFor(x => x.TravelStartTime).NotNull().WithName(TranslationSupport.GetText("EVNOVIK_CSA_TRAVEL_START"))
                .Must((vm, y) =>
                {
                    if (y <= vm.TravelEndDate)
                        return true;
                    else
                        return false;
                })

                .WithMessage(TranslationDictionary.GetText("EVNOVIK_VALIDATION_TRAVEL_START"))
                .When(y => y.TravelStartDate != null); ;

            // This guard tests TravelStartDate, not its own value, so an end date is required only
            // after a start date is set.
            RuleFor(x => x.TravelEndDate)
                .NotNull()
                .Must((vm, y) =>
                {
                    if (y >= vm.TravelStartDate)
                        return true;
                    else
                        return false;
                })
                .WithMessage(TranslationDictionary.GetText("EVNOVIK_VALIDATION_TRAVEL_END"))
                .When(y => y.TravelStartDate != null);

            RuleFor(x => x.TravelEndTime)
               .NotNull()
               .Must((vm, y) =>
               {
                   if (y >= vm.TravelStartTime)
                       return true;
                   else
                       return false;
               })
               .WithMessage(TranslationDictionary.GetText("EVNOVIK_VALIDATION_TRAVEL_END"))
               .When(z => z.TravelEndDate != null && z.TravelStartTime != null);

            // Service start must be on or after travel end; the rule below compares it with
            // service end, but only when that end exists.
            RuleFor(x => x.ServiceStartDate)
                .Must((vm, y) =>
                {
                    if (y >= vm.TravelEndDate)
                        return true;
                    else
                        return false;
                })
                .WithMessage(TranslationDictionary.GetText("EVNOVIK_VALIDATION_SERVICE_START"))
                .When(z => z.ServiceStartDate != null); ;

            RuleFor(x => x.ServiceStartDate)
                .Must((vm, y) =>
                {
                    if (y <= vm.ServiceEndDate)
                        return true;
                    else
                        return false;
                })
                .WithMessage(TranslationDictionary.GetText("EVNOVIK_VALIDATION_SERVICE_START"))
                .When(z => z.ServiceEndDate != null);

            // WithMessage applies to the last Must in the chain, so only the one-hour limit gets
            // the translated text and the travel-end check uses the library's default message.
            // Example: at 10:00, a start of 10:59 passes and 11:01 fails.
            RuleFor(x => x.ServiceStartTime)
                .Must((vm, y) =>
                {
                    if (y >= vm.TravelEndTime)
                        return true;
                    else
                        return false;
                })
                .Must((vm, y) =>
                {
                    if (y <= DateTime.Now.AddHours(1))
                        return true;
                    else
                        return false;
                })

                .WithMessage(TranslationDictionary.GetText("EVNOVIK_VALIDATION_SERVICE_START"))
                .When(z => z.ServiceStartDate != null); ;

            RuleFor(x => x.ServiceStartTime)
                .Must((vm, y) =>
                {
                    // The nested checks pass only when the start is not after the service end and
                    // is not more than one hour from now.
                    if (y <= vm.ServiceEndDate)
                        if (y <= DateTime.Now.AddHours(1))
                            return true;
                        else
                            return false;
                    else
                        return false;
                })
                .WithMessage(TranslationDictionary.GetText("EVNOVIK_VALIDATION_SERVICE_START"))
                .When(z => z.ServiceEndDate != null);

            // Example: "12345" passes, while "12a" or an 11-digit id fails. The checks apply only
            // when HeavyDutyTestTruck is true.
            RuleFor(x => x.HeavyDutyTestTruckId).NotEmpty().Matches("^[\\d]{1,10}$").WithName(TranslationDictionary.GetText("EVNOVIK_CSA_HDTT_ID"))
                .When(x => x.HeavyDutyTestTruck);



        }
    }
}
