/*
 * Validates a conveyor configuration view model with FluentValidation, using messages translated
 * once in the constructor. The constructor registers every rule: required fields, a length range
 * plus a step size chosen by the parent unit of measure, and positive-value checks for each of
 * four columns that apply only while that column is enabled. Within each enabled column the values
 * are ordered: HighResolutionD ≤ D ≤ E (when E is set), and D and E are each strictly below
 * Capacity. A final rule requires that all conveyors not marked SumScale are equal under
 * ConveyorViewModelEqualityComparer whenever this conveyor takes part in a sum scale.
 */
using System;
using System.Collections.Generic;
using DSMUtilities.Localization;
using FluentValidation;
using System.Linq;

namespace BELDAVIK.Devices.Features.Configurations
{
    public class ConveyorViewModelValidator : AbstractValidator<ConveyorViewModel>
    {

        /// <summary>
        /// Translated message texts are read through TranslationSupport when the validator is
        /// built, so they use whatever language is active at that moment.
        /// </summary>
        private readonly string _required;
        private readonly string _decimalGreaterThan0;
        private readonly string _lessThanOrEqualToCorrespondingD;
        private readonly string _highResolutionLastNumber;
        private readonly string _decimalBetween;
        private readonly string _capacityGreaterThanD;
        private readonly string _capacityGreaterThanE;
        private readonly string _dLessOrEqualE;
        private readonly string _lengthInchesIncrementError;
        private readonly string _lengthFeetIncrementError;
        private readonly string _lengthMetersIncrementError;
        private readonly string _lengthCentimetersIncrementError;
        private readonly string _lengthMillimetersIncrementError;

        /// <summary>
        /// Unit symbols compared with ParentLengthUoM by ordinal, case-sensitive string equality;
        /// any other value, including null, turns off every increment rule.
        /// </summary>
        private readonly string _inch;
        private readonly string _feet;
        private readonly string _meter;
        private readonly string _centimeter;
        private readonly string _millimeter;

        private readonly string _conveyorsNotEqual;

        /// <summary>
        /// Checks the last character of the decimal's default ToString output. For example, 0.05
        /// passes ('5'), while 0.3 ('3') and 10 ('0') fail. Because decimal keeps its scale, 0.50m
        /// gives "0.50" and fails even though it equals 0.5. A null value is accepted, so an empty
        /// field is not reported here.
        /// </summary>
        private static bool IsHighResolutionValid(decimal? val)
        {
            // allow empty
            if (!val.HasValue)
            {
                return true;
            }

            // The text follows the current culture's number format, but the final character of a
            // decimal is still a digit.
            var stringValue = val.ToString();
             
            if (string.IsNullOrWhiteSpace(stringValue))
            {
                return true;
            }

            var lastNumber = stringValue[stringValue.Length - 1];

            var validNumbers = new List<char> {'1', '2', '5'};

            if (validNumbers.Contains(lastNumber))
            {
                return true;
            }

            return false;
        }

        public ConveyorViewModelValidator()
        {
            _required = TranslationSupport.GetText("VALIDATION_REQUIRED");
            _decimalGreaterThan0 = TranslationSupport.GetText("VALIDATION_DECIMAL_GREATER_THAN_ZERO");
            _lessThanOrEqualToCorrespondingD = TranslationSupport.GetText("VALIDATION_HIGH_RESOLUTION_LESS_THAN_OR_EQUAL_TO_D");
            _highResolutionLastNumber = TranslationSupport.GetText("VALIDATION_HIGH_RESOLUTION_LAST_NUMBER");
            _decimalBetween = TranslationSupport.GetText("VALIDATION_DECIMAL_BETWEEN_THAN");
            _capacityGreaterThanD = TranslationSupport.GetText("VALIDATION_CAPACITY_GREATER_THAN_D");
            _capacityGreaterThanE = TranslationSupport.GetText("VALIDATION_CAPACITY_GREATER_THAN_E");
            _dLessOrEqualE = TranslationSupport.GetText("VALIDATION_D_LESS_OR_EQUAL_E");
            _lengthInchesIncrementError = TranslationSupport.GetText("VALIDATION_INCHES_INCREMENT");
            _lengthFeetIncrementError = TranslationSupport.GetText("VALIDATION_FEET_INCREMENT");
            _lengthMetersIncrementError = TranslationSupport.GetText("VALIDATION_METERS_INCREMENT");
            _lengthCentimetersIncrementError = TranslationSupport.GetText("VALIDATION_CENTIMETERS_INCREMENT");
            _lengthMillimetersIncrementError = TranslationSupport.GetText("VALIDATION_MILLIMETERS_INCREMENT");

            _inch = "in";
            _feet = "ft";
            _meter = "m";
            _centimeter = "cm";
            _millimeter = "mm";

            _conveyorsNotEqual = TranslationSupport.GetText("VALIDATION_SUMSCALE_CONVEYORS_NOT_EQUAL");

            RuleFor(x => x.InstrumentTypeCode).NotNull().WithMessage(_required);
            RuleFor(x => x.Ranges).NotNull().WithMessage(_required);
            // Both bounds are inclusive and are passed as format arguments to the translated
            // message.
            RuleFor(x => x.Length).InclusiveBetween(0.1m, 9999).WithMessage(string.Format(_decimalBetween, 0.1m, 9999));

            //increments by inches etc.
            RuleFor(x => x.Length).Must(x => x * 8 % 1 == 0)
                                  .When(x => x.ParentLengthUoM == _inch)
                                  .WithMessage(_lengthInchesIncrementError);
            // Feet use the same eighth step as inches.
            RuleFor(x => x.Length).Must(x => x * 8 % 1 == 0)
                                  .When(x => x.ParentLengthUoM == _feet)
                                  .WithMessage(_lengthFeetIncrementError);
            // Metres allow three decimal places: 1.234 × 1000 = 1234 passes, and 1.2345 fails.
            RuleFor(x => x.Length).Must(x => x * 1000 % 1 == 0)
                                  .When(x => x.ParentLengthUoM == _meter)
                                  .WithMessage(_lengthMetersIncrementError);
            // Centimetres allow one decimal place, and millimetres must be whole numbers.
            RuleFor(x => x.Length).Must(x => x * 10 % 1 == 0)
                                  .When(x => x.ParentLengthUoM == _centimeter)
                                  .WithMessage(_lengthCentimetersIncrementError);
            RuleFor(x => x.Length).Must(x => x % 1 == 0)
                                  .When(x => x.ParentLengthUoM == _millimeter)
                                  .WithMessage(_lengthMillimetersIncrementError);

            // In FluentValidation a trailing When applies by default to every validator before it
            // in the chain, so both the null check and the positive check are skipped while the
            // column is disabled.
            RuleFor(x => x.Capacity1).NotNull().WithMessage(_required).Must(x => x > 0m).WithMessage(_decimalGreaterThan0).When(x => x.Column1Enabled);
            RuleFor(x => x.Capacity2).NotNull().WithMessage(_required).Must(x => x > 0m).WithMessage(_decimalGreaterThan0).When(x => x.Column2Enabled);
            RuleFor(x => x.Capacity3).NotNull().WithMessage(_required).Must(x => x > 0m).WithMessage(_decimalGreaterThan0).When(x => x.Column3Enabled);
            RuleFor(x => x.Capacity4).NotNull().WithMessage(_required).Must(x => x > 0m).WithMessage(_decimalGreaterThan0).When(x => x.Column4Enabled);

            // The inner When combines with this outer condition, so the D ≤ E rule runs only when
            // the column is enabled and E has a value.
            When(x => x.Column1Enabled, () =>
                {
                    RuleFor(x => x.D1).NotNull().WithMessage(_required);
                    RuleFor(x => x.D1).Must(x => x > 0m).WithMessage(_decimalGreaterThan0);
                    // D must be strictly below its capacity. For example, with Capacity1 = 100, a
                    // D1 of 100 fails and 99.9 passes.
                    RuleFor(x => x.D1).LessThan(x => x.Capacity1).WithMessage(_capacityGreaterThanD);

                    When(x => x.E1.HasValue, () =>
                    {
                        // E1.Value is only read inside the HasValue condition, which keeps this
                        // accessor from throwing on a null E.
                        RuleFor(x => x.D1).LessThanOrEqualTo(x => x.E1.Value).WithMessage(_dLessOrEqualE);
                    });
                }
            );
            When(x => x.Column2Enabled, () =>
                {
                    RuleFor(x => x.D2).NotNull().WithMessage(_required);
                    RuleFor(x => x.D2).Must(x => x > 0m).WithMessage(_decimalGreaterThan0);
                    RuleFor(x => x.D2).LessThan(x => x.Capacity2).WithMessage(_capacityGreaterThanD);

                    When(x => x.E2.HasValue, () =>
                    {
                        RuleFor(x => x.D2).LessThanOrEqualTo(x => x.E2.Value).WithMessage(_dLessOrEqualE);
                    });
                }
            );
            When(x => x.Column3Enabled, () =>
                {
                    RuleFor(x => x.D3).NotNull().WithMessage(_required);
                    RuleFor(x => x.D3).Must(x => x > 0m).WithMessage(_decimalGreaterThan0);
                    RuleFor(x => x.D3).LessThan(x => x.Capacity3).WithMessage(_capacityGreaterThanD);

                    When(x => x.E3.HasValue, () =>
                    {
                        RuleFor(x => x.D3).LessThanOrEqualTo(x => x.E3.Value).WithMessage(_dLessOrEqualE);
                    });
                }
            );
            When(x => x.Column4Enabled, () =>
                {
                    RuleFor(x => x.D4).NotNull().WithMessage(_required);
                    RuleFor(x => x.D4).Must(x => x > 0m).WithMessage(_decimalGreaterThan0);
                    RuleFor(x => x.D4).LessThan(x => x.Capacity4).WithMessage(_capacityGreaterThanD);

                    When(x => x.E4.HasValue, () =>
                    {
                        RuleFor(x => x.D4).LessThanOrEqualTo(x => x.E4.Value).WithMessage(_dLessOrEqualE);
                    });
                }
            );

            // The first When limits the positive check to a present E in an enabled column. The
            // second When then also gates the capacity comparison, and by default it is added to
            // the earlier check as well. So E is fully optional, but if it is given it must
            // satisfy 0 < E < Capacity.
            RuleFor(x => x.E1).Must(x => x > 0m).WithMessage(_decimalGreaterThan0).When(x => x.E1.HasValue && x.Column1Enabled).LessThan(x => x.Capacity1).WithMessage(_capacityGreaterThanE).When(x => x.Column1Enabled);
            RuleFor(x => x.E2).Must(x => x > 0m).WithMessage(_decimalGreaterThan0).When(x => x.E2.HasValue && x.Column2Enabled).LessThan(x => x.Capacity2).WithMessage(_capacityGreaterThanE).When(x => x.Column2Enabled);
            RuleFor(x => x.E3).Must(x => x > 0m).WithMessage(_decimalGreaterThan0).When(x => x.E3.HasValue && x.Column3Enabled).LessThan(x => x.Capacity3).WithMessage(_capacityGreaterThanE).When(x => x.Column3Enabled);
            RuleFor(x => x.E4).Must(x => x > 0m).WithMessage(_decimalGreaterThan0).When(x => x.E4.HasValue && x.Column4Enabled).LessThan(x => x.Capacity4).WithMessage(_capacityGreaterThanE).When(x => x.Column4Enabled);

            // Both checks run only for an enabled column with a value in D. A valid column
            // ordering is Capacity1 = 100, E1 = 50, D1 = 20, HighResolutionD1 = 5.
            RuleFor(x => x.HighResolutionD1).Must(x => IsHighResolutionValid(x)).WithMessage(_highResolutionLastNumber).LessThanOrEqualTo(x => x.D1).WithMessage(_lessThanOrEqualToCorrespondingD).When(x => x.Column1Enabled && x.D1.HasValue);
            RuleFor(x => x.HighResolutionD2).Must(x => IsHighResolutionValid(x)).WithMessage(_highResolutionLastNumber).LessThanOrEqualTo(x => x.D2).WithMessage(_lessThanOrEqualToCorrespondingD).When(x => x.Column2Enabled && x.D2.HasValue);
            RuleFor(x => x.HighResolutionD3).Must(x => IsHighResolutionValid(x)).WithMessage(_highResolutionLastNumber).LessThanOrEqualTo(x => x.D3).WithMessage(_lessThanOrEqualToCorrespondingD).When(x => x.Column3Enabled && x.D3.HasValue);
            RuleFor(x => x.HighResolutionD4).Must(x => IsHighResolutionValid(x)).WithMessage(_highResolutionLastNumber).LessThanOrEqualTo(x => x.D4).WithMessage(_lessThanOrEqualToCorrespondingD).When(x => x.Column4Enabled && x.D4.HasValue);

            // The lambda's first argument is the whole view model, so the check compares its own
            // Conveyors collection rather than SumScale itself.
            RuleFor(conv => conv.SumScale).Must(
                (ctx, v) =>
                    {
                        // Conveyors not flagged as SumScale must reduce to exactly one distinct
                        // value under the comparer. If all of them are SumScale, the count is 0
                        // and the rule fails. Two unequal non-SumScale conveyors give a count of 2
                        // and also fail.
                        return ctx.Conveyors.Where(x => x.SumScale != true).Distinct(new ConveyorViewModelEqualityComparer()).Count() == 1;
                    }).When(c => c.Conveyors != null &&
                    c.Conveyors.Any() &&
                    c.SumScale == true &&
                    c.SumScaleEnabled == true &&
                    c.Conveyors.Any(x => x.SumScale))
                .WithMessage(_conveyorsNotEqual);
        }      
    }
}
