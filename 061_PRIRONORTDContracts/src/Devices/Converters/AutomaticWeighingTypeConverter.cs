/*
 * Supplies the text for each AutomaticWeighingType value to the map-based converter base class.
 */
using System.Collections.Generic;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.TD.Contracts.Devices.Converters
{
    public class AutomaticWeighingTypeConverter : MapBasedEnumConverter<AutomaticWeighingType>
    {
        public AutomaticWeighingTypeConverter()
        {
            // Each text equals the member's own name, e.g. Checkweigher to "Checkweigher"; the map
            // is set once per instance in the constructor.
            SetMap(StringCase.None, new Dictionary<AutomaticWeighingType, string>
            {
                {AutomaticWeighingType.Catchweigher, "Catchweigher"},
                {AutomaticWeighingType.Checkweigher, "Checkweigher"},
                {AutomaticWeighingType.GravimetricFiller, "GravimetricFiller"},
                {AutomaticWeighingType.WeighingInMotion, "WeighingInMotion"},
            });
        }
    }
}
