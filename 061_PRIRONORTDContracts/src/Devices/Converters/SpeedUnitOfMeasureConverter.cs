/*
 * Supplies the symbol for each SpeedUnitOfMeasure value to the map-based converter base class.
 */
using System.Collections.Generic;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.TD.Contracts.Devices.Converters
{
    public class SpeedUnitOfMeasureConverter : MapBasedEnumConverter<SpeedUnitOfMeasure>
    {
        public SpeedUnitOfMeasureConverter()
        {
            // Symbols combine length and time, e.g. MeterPerMinute is "m/min" and FeetPerSecond is
            // "ft/s".
            SetMap(StringCase.None, new Dictionary<SpeedUnitOfMeasure, string>()
            {
                {SpeedUnitOfMeasure.MeterPerSecond, "m/s"},
                {SpeedUnitOfMeasure.MeterPerMinute, "m/min"},
                {SpeedUnitOfMeasure.FeetPerSecond, "ft/s"},
                {SpeedUnitOfMeasure.FeetPerMinute, "ft/min"}
            });
        }
    }
}
