namespace BELDAVIK.WPF.Core.FormValidation
{
    /// <summary>
    /// Used to validate BoundDecimalControl's.  This could also be
    /// used to validate text boxes that should only hold double values.
    /// </summary>
    public class DoubleValidator : BaseValidator
    {
        private double _minValue = double.MinValue,
            _maxValue = double.MaxValue;

        public DoubleValidator()
        {}

        public double MinValue
        {
            get { return _minValue; }
            set { _minValue = value; }
        }

        public double MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; }
        }

        /// <summary>
        /// Cast the controlText to a double, and determine if its
        /// within the given bounds
        /// </summary>
        /// <param name="controlText"></param>
        /// <returns></returns>
        public override bool PerformValidation(string controlText)
        {
            var aa = 0D;
            // Parsed with the current culture's number format. Bounds are inclusive, and the
            // defaults accept any finite value.
            if (double.TryParse(controlText, out aa))
            {
                if (aa < _minValue || aa > _maxValue)
                    return false;
            }
            else
                return false;
            return true;
        }
    }
}
