/*
 * Validates a LaneViewModel with FluentValidation: ScaleLength and ScaleWidth must each lie
 * between 0.1 and 999 inclusive, and a failure reports a translated format text filled in with
 * those two bounds.
 */
using BELDAVIK.Core.MVVM;
using FluentValidation;
using DSMUtilities;
using DSMUtilities.Localization;


namespace BELDAVIK.Devices.Features.Configurations
{
    public class LaneViewModelValidator : AbstractValidator<LaneViewModel>
    {
        private readonly string _decimalBetween;

        public LaneViewModelValidator()
        {
            _decimalBetween = TranslationSupport.GetText("VALIDATION_DECIMAL_BETWEEN_THAN");
            RuleFor(x => x.ScaleLength).InclusiveBetween(0.1m, 999).WithMessage(string.Format(_decimalBetween, 0.1m, 999));
            RuleFor(x => x.ScaleWidth).InclusiveBetween(0.1m, 999).WithMessage(string.Format(_decimalBetween, 0.1m, 999));
        }
    }
}
