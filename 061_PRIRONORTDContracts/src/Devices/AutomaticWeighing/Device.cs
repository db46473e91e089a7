/*
 * Describes one automatic weighing device as a tree of arrays: the Device holds its lanes, each
 * Lane holds its conveyors and each Conveyor holds its ranges. Alongside location, identity and
 * model strings it carries enum fields for device type, weighing type and the mass, speed and
 * length units. The Converters namespace has converters for each of these five enum types.
 */
using System.Runtime.Serialization;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.TD.Contracts.Devices.AutomaticWeighing
{
    [DataContract]
    public class Device
    {
        /// <summary>
        /// Integer id, kept apart from the string SerialNumber, AssetNumber and AlternateAssetId.
        /// </summary>
        [DataMember]
        public int DeviceDbId { get; set; }

        [DataMember]
        public string Building { get; set; }

        [DataMember]
        public string Floor { get; set; }

        [DataMember]
        public string Room { get; set; }

        [DataMember]
        public string SerialNumber { get; set; }

        [DataMember]
        public string ModelName { get; set; }

        [DataMember]
        public DeviceType DeviceType { get; set; }

        [DataMember]
        public AutomaticWeighingType AutomaticWeighingType { get; set; }

        [DataMember]
        public string AlternateAssetId { get; set; }

        [DataMember]
        public string Class { get; set; }

        [DataMember]
        public string Manufacturer { get; set; }

        [DataMember]
        public string AssetNumber { get; set; }

        [DataMember]
        public string AlternateModelName { get; set; }

        [DataMember]
        public MassUnitOfMeasure MassUnitOfMeasure { get; set; }

        [DataMember]
        public SpeedUnitOfMeasure SpeedUnitOfMeasure { get; set; }

        [DataMember]
        public LengthUnitOfMeasure LengthUnitOfMeasure { get; set; }

        [DataMember]
        public Lane[] Lanes { get; set; }
    }
}
