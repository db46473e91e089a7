using System.Collections.Generic;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.TD.Contracts.Devices.Converters
{
    /// <summary>
    /// Maps LengthUnitOfMeasure values to their short unit symbols, for example Millimeter to "mm"
    /// and Feet to "ft".
    /// </summary>
    public class LengthUnitOfMeasureConverter : MapBasedEnumConverter<LengthUnitOfMeasure> {
        public LengthUnitOfMeasureConverter() {
            // Every symbol is distinct, so each string maps back to a single unit.
            SetMap(StringCase.Exact, new Dictionary<LengthUnitOfMeasure, string>() {
                [LengthUnitOfMeasure.Inch] = "in",
                [LengthUnitOfMeasure.Centimeter] = "cm",
                [LengthUnitOfMeasure.Meter] = "m",
                [LengthUnitOfMeasure.Millimeter] = "mm",
                [LengthUnitOfMeasure.Feet] = "ft"

            });
        }
    }
}
