/*
 * Supplies the symbol for each LengthUnitOfMeasure value to the map-based converter base class.
 */
using System.Collections.Generic;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.TD.Contracts.Devices.Converters
{
    public class LengthUnitOfMeasureConverter : MapBasedEnumConverter<LengthUnitOfMeasure>
    {
        public LengthUnitOfMeasureConverter()
        {
            // Short symbols are used: Inch is "in" and Feet is "ft", while the metric units are
            // "mm", "cm" and "m".
            SetMap(StringCase.None, new Dictionary<LengthUnitOfMeasure, string>
            {
                {LengthUnitOfMeasure.Inch, "in"},
                {LengthUnitOfMeasure.Centimeter, "cm"},
                {LengthUnitOfMeasure.Meter, "m"},
                {LengthUnitOfMeasure.Millimeter, "mm"},
                {LengthUnitOfMeasure.Feet, "ft"}
            });
        }
    }
}
