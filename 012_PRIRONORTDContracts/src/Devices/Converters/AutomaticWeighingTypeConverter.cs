using System.Collections.Generic;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.TD.Contracts.Devices.Converters
{
    /// <summary>
    /// Maps each AutomaticWeighingType value to a string identical to its enum name, using the
    /// shared map-based converter base.
    /// </summary>
    public class AutomaticWeighingTypeConverter : MapBasedEnumConverter<AutomaticWeighingType> {
        public AutomaticWeighingTypeConverter() {
            // The map is fixed at construction; a new AutomaticWeighingType member gets no mapping
            // unless an entry is added here.
            SetMap(StringCase.Exact, new Dictionary<AutomaticWeighingType, string>() {
                [AutomaticWeighingType.Catchweigher] = "Catchweigher",
                [AutomaticWeighingType.Checkweigher] = "Checkweigher",
                [AutomaticWeighingType.GravimetricFiller] = "GravimetricFiller",
                [AutomaticWeighingType.WeighingInMotion] = "WeighingInMotion"
            });
        }
    }
}
