/*
 * Validator for int values that accepts an inclusive range from minimum to maximum and returns one
 * fixed error message otherwise.
 */
using System;

namespace BELDAVIK.WPF.Core.Prop.Validators
{
    public class IntRangeValidator : IValidator<int>
    {
        public IntRangeValidator(int minValue, int maxValue, string error, bool cutOff)
        {
            if (string.IsNullOrEmpty(error))
                throw new ArgumentNullException("error");
            // Equal bounds are allowed; min 5 and max 5 accept only 5.
            if (minValue > maxValue)
                throw new ArgumentOutOfRangeException("minValue", "min value must be less or equal max value");

            _error = error;
            _minValue = minValue;
            _maxValue = maxValue;
            ValidationCutOff = cutOff;
        }

        public bool ValidationCutOff { get; private set; }

        public string Validate(int value)
        {
            // Null means valid; with range 1 to 10, values 0 and 11 return the error while 1 and
            // 10 pass.
            return value < _minValue || value > _maxValue
                ? _error
                : null;
        }

        private readonly string _error;
        private readonly int _minValue;
        private readonly int _maxValue;
    }
}
