using System.Collections.Generic;

namespace BELDAVIK.Devices.Features.Configurations
{
    /// <summary>
    /// Compares only the weighing settings (D, E and capacity of all four ranges); number, length,
    /// type and high-resolution values are ignored.
    /// </summary>
    public class ConveyorViewModelEqualityComparer : IEqualityComparer<ConveyorViewModel>
    {
        private const double Tolerance = 0.000001;

        /// <summary>
        /// The decimal difference is converted to double and counted equal below 0.000001, e.g.
        /// 1.0000001 and 1 are equal.
        /// </summary>
        public static bool DecimalEquals(decimal x, decimal y)
        {
            return System.Math.Abs((double)(x - y)) < Tolerance;
        }

        public bool Equals(ConveyorViewModel x, ConveyorViewModel y)
        {
            if (ReferenceEquals(x, null) && ReferenceEquals(y, null))
                return true;

            if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
                return false;

            // A null value is treated as 0, so an empty range equals one explicitly set to 0.
            return DecimalEquals(x.D1 ?? 0, y.D1 ?? 0) && DecimalEquals(x.D2 ?? 0, y.D2 ?? 0) && DecimalEquals(x.D3 ?? 0, y.D3 ?? 0) && DecimalEquals(x.D4 ?? 0, y.D4 ?? 0) &&
                   DecimalEquals(x.E1 ?? 0, y.E1 ?? 0) && DecimalEquals(x.E2 ?? 0, y.E2 ?? 0) && DecimalEquals(x.E3 ?? 0, y.E3 ?? 0) && DecimalEquals(x.E4 ?? 0, y.E4 ?? 0) &&
                   DecimalEquals(x.Capacity1 ?? 0, y.Capacity1 ?? 0) && DecimalEquals(x.Capacity2 ?? 0, y.Capacity2 ?? 0) && DecimalEquals(x.Capacity3 ?? 0, y.Capacity3 ?? 0) && DecimalEquals(x.Capacity4 ?? 0, y.Capacity4 ?? 0);
        }

        /// <summary>
        /// Every compared value is matched with a tolerance, and no hash of a value can keep
        /// values equal within that tolerance (or null against 0) together, so the values stay out
        /// of the hash and all conveyors share one; Equals then tells them apart.
        /// </summary>
        public int GetHashCode(ConveyorViewModel obj)
        {
            if (ReferenceEquals(obj, null))
                return 0;

            return 17;
        }
    }
}
