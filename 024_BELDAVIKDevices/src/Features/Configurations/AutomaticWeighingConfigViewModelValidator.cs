/*
 * Defines input rules for an automatic weighing configuration, using error texts fetched from
 * TranslationSupport in the constructor. Required fields are checked for null, and belt speed and
 * lane width get range limits. Lane width must also land on a step size chosen by the length unit
 * string. Every rule is registered separately, so one object can report several failures at once.
 */
using DSMUtilities.Localization;
using FluentValidation;

namespace BELDAVIK.Devices.Features.Configurations
{
    public class AutomaticWeighingConfigViewModelValidator : AbstractValidator<AutomaticWeighingConfigViewModel>
    {
        private readonly string _required;
        private readonly string _lengthInchesIncrementError;
        private readonly string _lengthFeetIncrementError;
        private readonly string _lengthMetersIncrementError;
        private readonly string _lengthCentimetersIncrementError;
        private readonly string _lengthMillimetersIncrementError;
        private readonly string _lengthTooBigError;
        private readonly string _lengthGreaterThanZero;

        private readonly string _inch;
        private readonly string _feet;
        private readonly string _meter;
        private readonly string _centimeter;
        private readonly string _millimeter;

        public AutomaticWeighingConfigViewModelValidator()
        {
            // Messages are resolved once per validator instance, so they stay in whatever language
            // was active when it was built.
            _required = TranslationSupport.GetText("VALIDATION_REQUIRED");
            _lengthInchesIncrementError = TranslationSupport.GetText("VALIDATION_INCHES_INCREMENT");
            _lengthFeetIncrementError = TranslationSupport.GetText("VALIDATION_FEET_INCREMENT");
            _lengthMetersIncrementError = TranslationSupport.GetText("VALIDATION_METERS_INCREMENT");
            _lengthCentimetersIncrementError = TranslationSupport.GetText("VALIDATION_CENTIMETERS_INCREMENT");
            _lengthMillimetersIncrementError = TranslationSupport.GetText("VALIDATION_MILLIMETERS_INCREMENT");
            _lengthTooBigError = TranslationSupport.GetText("VALIDATION_DECIMAL_LOWER_THAN");
            _lengthGreaterThanZero = TranslationSupport.GetText("VALIDATION_DECIMAL_GREATER_THAN_ZERO");

            // LengthUoM is matched against these codes by exact, case-sensitive string equality.
            // Any other unit skips every increment rule below.
            _inch = "in";
            _feet = "ft";
            _meter = "m";
            _centimeter = "cm";
            _millimeter = "mm";

            RuleFor(x => x.AutomaticWeighingType).NotNull().WithMessage(_required);
            RuleFor(x => x.Lanes).NotNull().WithMessage(_required);
            // The lower-bound rule does not report a missing belt speed; a present value must be
            // above zero. The upper limit is inclusive: 1000 passes and 1000.01 fails.
            RuleFor(x => x.MaxBeltSpeed).GreaterThan(0).When(x => x.MaxBeltSpeed.HasValue).WithMessage(_lengthGreaterThanZero);
            RuleFor(x => x.MaxBeltSpeed).LessThanOrEqualTo(1000M).WithMessage(string.Format(_lengthTooBigError, 1000));

            // For lane width, 0.0005 passes and 0.0004 fails. Any value of 9999.9995 or more
            // fails, while the message quotes 10000.
            RuleFor(x => x.LaneWidth).GreaterThanOrEqualTo(0.0005M).WithMessage(_lengthGreaterThanZero);
            RuleFor(x => x.LaneWidth).LessThan(9999.9995M).WithMessage(string.Format(_lengthTooBigError, 10000));

            // Multiplying by 8 and taking the remainder checks for whole eighths: 2.375 × 8 = 19
            // passes, and 2.3 × 8 = 18.4 fails. Decimal arithmetic keeps these products exact.
            // GetValueOrDefault turns null into 0, which passes, so a missing width is reported
            // only by the NotNull rule below.
            RuleFor(x => x.LaneWidth).Must(x => x.GetValueOrDefault()*8 % 1 == 0).When(x => x.LengthUoM == _inch).WithMessage(_lengthInchesIncrementError);
            RuleFor(x => x.LaneWidth).Must(x => x.GetValueOrDefault()*8 % 1 == 0).When(x => x.LengthUoM == _feet).WithMessage(_lengthFeetIncrementError);
            // Metres need whole thousandths (1.234 passes, 1.2345 fails), centimetres need whole
            // tenths, and millimetres need whole numbers.
            RuleFor(x => x.LaneWidth).Must(x => x.GetValueOrDefault()*1000 % 1 == 0).When(x => x.LengthUoM == _meter).WithMessage(_lengthMetersIncrementError);
            RuleFor(x => x.LaneWidth).Must(x => x.GetValueOrDefault()*10 % 1 == 0).When(x => x.LengthUoM == _centimeter).WithMessage(_lengthCentimetersIncrementError);
            RuleFor(x => x.LaneWidth).Must(x => x.GetValueOrDefault()%1 == 0).When(x => x.LengthUoM == _millimeter).WithMessage(_lengthMillimetersIncrementError);
            RuleFor(x => x.LaneWidth).NotNull().WithMessage(_required);

            RuleFor(x => x.ConveyorsCount).NotNull().WithMessage(_required);
            RuleFor(x => x.Class).NotNull().WithMessage(_required);
            RuleFor(x => x.Mass).NotNull().WithMessage(_required);
            // SpeedTime and SpeedLength produce the same message, which names the speed setting as
            // a whole.
            RuleFor(x => x.SpeedTime).NotNull().WithMessage(string.Format(TranslationSupport.GetText("VALIDATION_SHOULD_NOT_BE_EMPTY"), TranslationSupport.GetText("DEVICE_CONFIG_AUTOMATIC_WEIGHING_SPEED")));
            RuleFor(x => x.SpeedLength).NotNull().WithMessage(string.Format(TranslationSupport.GetText("VALIDATION_SHOULD_NOT_BE_EMPTY"), TranslationSupport.GetText("DEVICE_CONFIG_AUTOMATIC_WEIGHING_SPEED")));
            RuleFor(x => x.Length).NotNull().WithMessage(_required);
        }
    }
}
