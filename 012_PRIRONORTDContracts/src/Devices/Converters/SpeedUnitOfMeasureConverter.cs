using System.Collections.Generic;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.TD.Contracts.Devices.Converters
{
    /// <summary>
    /// Maps SpeedUnitOfMeasure values to compound unit strings of distance over time, for example
    /// FeetPerMinute to "ft/min".
    /// </summary>
    public class SpeedUnitOfMeasureConverter : MapBasedEnumConverter<SpeedUnitOfMeasure> {
        public SpeedUnitOfMeasureConverter() {
            // The distance parts use the same symbols as LengthUnitOfMeasureConverter ("m", "ft").
            SetMap(StringCase.Exact, new Dictionary<SpeedUnitOfMeasure, string>() {
                [SpeedUnitOfMeasure.MeterPerSecond] = "m/s",
                [SpeedUnitOfMeasure.MeterPerMinute] = "m/min",
                [SpeedUnitOfMeasure.FeetPerSecond] = "ft/s",
                [SpeedUnitOfMeasure.FeetPerMinute] = "ft/min"

            });
        }
    }
}
