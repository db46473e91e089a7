/*
 * Holds a numeric range with a tolerance and copies itself on Clone.
 */
using System;

namespace VALTEMEX.Drawings.Contracts.Input
{
    [Serializable]
    public class RangeToleranceTestData : ICloneable
    {
        public RangeToleranceTestData()
        {
        }

        public RangeToleranceTestData(double rangeStart, double rangeEnd, double tolerance)
        {
            this.RangeStart = rangeStart;
            this.RangeEnd = rangeEnd;
            this.Tolerance = tolerance;
        }

        /// <summary>
        /// Copies values through the three-value constructor; other must not be null.
        /// </summary>
        private  RangeToleranceTestData(RangeToleranceTestData other):this(other.RangeStart, other.RangeEnd, other.Tolerance)
        {
        }

        public double RangeStart { get; set; }
        public double RangeEnd { get; set; }
        public double Tolerance { get; set; }

        /// <summary>
        /// Returns a separate instance with the same three doubles, typed object per ICloneable, so
        /// callers cast back.
        /// </summary>
        public object Clone()
        {
            return new RangeToleranceTestData(this);
        }
    }
}
