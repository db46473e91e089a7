/*
 * Reduces a weighing configuration's numbered values 1 to 4 to single figures: the smallest D and
 * E division and the largest capacity. D1 and Capacity1 are read as always present, while the
 * values numbered 2 to 4 and every E value are optional and skipped when null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Collections.Generic;
using System.Linq;

namespace BELDAVIK.Devices.Extensions
{
    public static class DeviceWeighingConfigurationExtensions
    {
        public static decimal GetFinestVerificationForCRM(this IDeviceWeighingConfiguration configuration)
        {
            // D1 seeds the list, so Min never sees an empty sequence; for D1 = 0.1, D2 = 0.01 and
            // the rest null, the result is 0.01.
            var divisions = new List<decimal> { configuration.D1 };
            if (configuration.D2.HasValue) divisions.Add(configuration.D2.Value);
            if (configuration.D3.HasValue) divisions.Add(configuration.D3.Value);
            if (configuration.D4.HasValue) divisions.Add(configuration.D4.Value);

            return divisions.Min();
        }

        public static decimal? GetFinestReadabilityForCRM(this IDeviceWeighingConfiguration configuration)
        {
            var divisions = new List<decimal>();
            if (configuration.E1.HasValue) divisions.Add(configuration.E1.Value);
            if (configuration.E2.HasValue) divisions.Add(configuration.E2.Value);
            if (configuration.E3.HasValue) divisions.Add(configuration.E3.Value);
            if (configuration.E4.HasValue) divisions.Add(configuration.E4.Value);

            // With all four E values null there is nothing to compare, so null is returned instead
            // of letting Min throw.
            if (divisions.Count <= 0) return null;

            return divisions.Min();
        }

        public static decimal GetMaxCapacity(this IDeviceWeighingConfiguration configuration)
        {
            var capacities = new List<decimal> { configuration.Capacity1 };
            if (configuration.Capacity2.HasValue) capacities.Add(configuration.Capacity2.Value);
            if (configuration.Capacity3.HasValue) capacities.Add(configuration.Capacity3.Value);
            if (configuration.Capacity4.HasValue) capacities.Add(configuration.Capacity4.Value);

            return capacities.Max();
        }
    }
}
