/*
 * Validates the weighing configuration form with FluentValidation, and every rule carries CanEdit
 * in its condition, so when CanEdit is false no rule runs and the form passes. Capacity, D and E
 * rules for each of the four columns run only when that column is enabled, and Class is required
 * only when ClassEnabled is true. Both messages are looked up once in the constructor and shared
 * by the rules.
 */
using FluentValidation;
using DSMUtilities.Localization;

namespace BELDAVIK.Devices.Features.Configurations
{
    public class WeighingConfigViewModelValidator : AbstractValidator<WeighingConfigViewModel>
    {
        private readonly string _required;
        private readonly string _decimalGreaterThan0;

        public WeighingConfigViewModelValidator()
        {
            _required = TranslationSupport.GetText("VALIDATION_REQUIRED");
            _decimalGreaterThan0 = TranslationSupport.GetText("VALIDATION_DECIMAL_GREATER_THAN_ZERO");

            // These four rules keep FluentValidation's default messages, not the looked-up texts.
            RuleFor(x => x.InstrumentType)
                .NotNull()
                .When(x => x.CanEdit);

            RuleFor(x => x.Ranges)
                .NotNull()
                .When(x => x.CanEdit);

            RuleFor(x => x.Class)
                .NotNull()
                .When(x => x.ClassEnabled && x.CanEdit);

            RuleFor(x => x.Unit)
                .NotNull()
                .When(x => x.CanEdit);

            // A When placed last applies to every validator before it in the chain, so both
            // NotNull and GreaterThan are skipped for a disabled column; each WithMessage replaces
            // only the message of the validator just before it.
            RuleFor(x => x.Capacity1)
                .NotNull()
                .WithMessage(_required)
                .GreaterThan(0)
                .WithMessage(_decimalGreaterThan0)
                .When(x => x.Column1Enabled && x.CanEdit);

            RuleFor(x => x.Capacity2)
                .NotNull()
                .WithMessage(_required)
                .GreaterThan(0)
                .WithMessage(_decimalGreaterThan0)
                .When(x => x.Column2Enabled && x.CanEdit);

            RuleFor(x => x.Capacity3)
                .NotNull()
                .WithMessage(_required)
                .GreaterThan(0)
                .WithMessage(_decimalGreaterThan0)
                .When(x => x.Column3Enabled && x.CanEdit);

            RuleFor(x => x.Capacity4)
                .NotNull()
                .WithMessage(_required)
                .GreaterThan(0)
                .WithMessage(_decimalGreaterThan0)
                .When(x => x.Column4Enabled && x.CanEdit);

            RuleFor(x => x.D1)
                .NotNull()
                .WithMessage(_required)
                .GreaterThan(0)
                .WithMessage(_decimalGreaterThan0)
                .When(x => x.Column1Enabled && x.CanEdit);

            RuleFor(x => x.D2)
                .NotNull()
                .WithMessage(_required)
                .GreaterThan(0)
                .WithMessage(_decimalGreaterThan0)
                .When(x => x.Column2Enabled && x.CanEdit);

            RuleFor(x => x.D3)
                .NotNull()
                .WithMessage(_required)
                .GreaterThan(0)
                .WithMessage(_decimalGreaterThan0)
                .When(x => x.Column3Enabled && x.CanEdit);

            RuleFor(x => x.D4)
                .NotNull()
                .WithMessage(_required)
                .GreaterThan(0)
                .WithMessage(_decimalGreaterThan0)
                .When(x => x.Column4Enabled && x.CanEdit);

            // E values are optional: HasValue in the condition limits the check to entered
            // numbers, so E1 = 0 fails while a null E1 with column 1 enabled passes.
            RuleFor(x => x.E1)
                .GreaterThan(0)
                .WithMessage(_decimalGreaterThan0)
                .When(x => x.E1.HasValue && x.Column1Enabled && x.CanEdit);

            RuleFor(x => x.E2)
                .GreaterThan(0)
                .WithMessage(_decimalGreaterThan0)
                .When(x => x.E2.HasValue && x.Column2Enabled && x.CanEdit);

            RuleFor(x => x.E3)
                .GreaterThan(0)
                .WithMessage(_decimalGreaterThan0)
                .When(x => x.E3.HasValue && x.Column3Enabled && x.CanEdit);

            RuleFor(x => x.E4)
                .GreaterThan(0)
                .WithMessage(_decimalGreaterThan0)
                .When(x => x.E4.HasValue && x.Column4Enabled && x.CanEdit);
        }
    }
}
