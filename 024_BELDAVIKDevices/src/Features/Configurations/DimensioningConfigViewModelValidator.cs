/*
 * Validates the dimensioning configuration view model with FluentValidation. When editing is
 * allowed, the dimensioner type must be set, every size and readability limit must be present and
 * above zero, and speed settings are required only when speed is enabled. The unit is checked in
 * every case.
 */
using DSMUtilities.Localization;
using FluentValidation;

namespace BELDAVIK.Devices.Features.Configurations
{
    public class DimensioningConfigViewModelValidator : AbstractValidator<DimensioningConfigViewModel>
    {
        /// <summary>
        /// Localized messages are read once in the constructor, so they stay as they were when this
        /// validator was built.
        /// </summary>
        string _required;
        string _decimalGreaterThan0;

        public DimensioningConfigViewModelValidator()
        {

            _required = TranslationSupport.GetText("VALIDATION_REQUIRED");
            _decimalGreaterThan0 = TranslationSupport.GetText("VALIDATION_DECIMAL_GREATER_THAN_ZERO");

            RuleFor(x => x.DimensionerType).NotNull().When(x => x.CanEdit);
            // In each of these chains, When gates both NotNull and GreaterThan, and the trailing
            // WithMessage labels only the GreaterThan check.
            RuleFor(x => x.MinHeight).NotNull().WithMessage(_required).GreaterThan(0d).When(x => x.CanEdit).WithMessage(_decimalGreaterThan0);
            RuleFor(x => x.MinWidth).NotNull().WithMessage(_required).GreaterThan(0d).When(x => x.CanEdit).WithMessage(_decimalGreaterThan0);
            RuleFor(x => x.MinLength).NotNull().WithMessage(_required).GreaterThan(0d).When(x => x.CanEdit).WithMessage(_decimalGreaterThan0);
            RuleFor(x => x.MaxHeight).NotNull().WithMessage(_required).GreaterThan(0d).When(x => x.CanEdit).WithMessage(_decimalGreaterThan0);
            RuleFor(x => x.MaxWidth).NotNull().WithMessage(_required).GreaterThan(0d).When(x => x.CanEdit).WithMessage(_decimalGreaterThan0);
            RuleFor(x => x.MaxLength).NotNull().WithMessage(_required).GreaterThan(0d).When(x => x.CanEdit).WithMessage(_decimalGreaterThan0);
            RuleFor(x => x.ReadabilityHeight).NotNull().WithMessage(_required).GreaterThan(0d).When(x => x.CanEdit).WithMessage(_decimalGreaterThan0);
            RuleFor(x => x.ReadabilityWidth).NotNull().WithMessage(_required).GreaterThan(0d).When(x => x.CanEdit).WithMessage(_decimalGreaterThan0);
            RuleFor(x => x.ReadabilityLength).NotNull().WithMessage(_required).GreaterThan(0d).When(x => x.CanEdit).WithMessage(_decimalGreaterThan0);
            RuleFor(x => x.SpeedUnit).NotNull().When(y => y.SpeedEnabled && y.CanEdit);
            // GreaterThan lets a null value pass, so a null MaxSpeed fails only this NotNull rule.
            RuleFor(x => x.MaxSpeed).NotNull().When(x => x.SpeedEnabled && x.CanEdit);
            RuleFor(x => x.MaxSpeed).GreaterThan(0).When(x => x.SpeedEnabled && x.CanEdit);
            // Unlike the other rules, this one does not depend on CanEdit.
            RuleFor(x => x.Unit).NotNull();
        }
    }
}
