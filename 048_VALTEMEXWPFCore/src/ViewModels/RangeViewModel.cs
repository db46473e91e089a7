using System;
using System.Windows.Media;
using VALTEMEX.WPF.Core.DataModels;

namespace VALTEMEX.WPF.Core.ViewModels
{
    /// <summary>
    ///     Defines a minimum and maximum value pair represented as a tuple.
    ///     Sets a specific value within the range as current, and defines expected min/max range.
    ///     Provides you with the logic to determine into what sub-range the CurrentValue falls.
    /// </summary>
    public abstract class RangeViewModel
        : NotifyPropertyBase
    {
        private double _currentValue;

        /// <summary>
        /// The minimum value in the range.
        /// </summary>
        public virtual double Min { get; protected set; }

        /// <summary>
        /// The maximum value in the range.
        /// </summary>
        public virtual double Max { get; protected set; }

        /// <summary>
        /// The lowest to highest tuple within the range including its lower and upper thresholds (bounds).
        /// </summary>
        public virtual double? LowerThreshold { get; protected set; }

        /// <summary>
        /// The highest to lowest tuple within the range including its lower and upper thresholds (bounds).
        /// </summary>
        public virtual double? UpperThreshold { get; protected set; }

        /// <summary>
        /// The lowest expected minimum value in the range.
        /// </summary>
        public virtual double ExpectedMinValue { get; protected set; }

        /// <summary>
        /// The highest expected maximum value in the range.
        /// </summary>
        public virtual double? ExpectedMaxValue { get; protected set; }

        /// <summary>
        /// The current value being checked.
        /// </summary>
        public virtual double CurrentValue
        {
            get { return _currentValue; }
            set
            {
                _currentValue = value;
                RaisePropertyChanged(() => CurrentValue);
            }
        }

        /// <summary>
        /// Performs no checks and leaves Min, Max and ExpectedMinValue at 0 and the nullable bounds
        /// at null. Subclasses set them through the protected setters.
        /// </summary>
        public RangeViewModel()
        { }

        /// <summary>
        /// CurrentValue is never clamped to Min/Max. The thresholds are stored unchecked and may be
        /// null.
        /// </summary>
        public RangeViewModel(double minValue, double maxValue,
                              double expectedMinValue,
                              double expectedMaxValue,
                              double? lowerThreshold,
                              double? upperThereshold)
        {
            Min = minValue;
            Max = maxValue;

            // Equal bounds throw as well: Min 5 with Max 5 is rejected, not only Min 6 with Max 5.
            if (Min >= Max) throw new ArgumentException("Minimum value cannot be greater than maximum value");

            ExpectedMaxValue = expectedMaxValue;
            ExpectedMinValue = expectedMinValue;
            // Unlike Min/Max, equal expected values pass: 3 and 3 is accepted, and only 4 with 3
            // throws.
            if (ExpectedMinValue > ExpectedMaxValue) throw new ArgumentException("Expected minimum value cannot be greater than expected maximum value");

            LowerThreshold = lowerThreshold;
            UpperThreshold = upperThereshold;
        }

        /// <summary>
        /// Defines a typed-specific function to get a brush for the current value.
        /// </summary>
        public abstract Brush GetBrushForCurrentValue();
    }
}
