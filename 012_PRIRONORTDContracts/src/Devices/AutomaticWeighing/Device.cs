/*
 * Data contract describing an automatic weighing device: its location, identification, type,
 * measurement units, lane and belt figures, and the conveyors it contains. The mass, speed and
 * length unit enums used here have converters in the Converters namespace that map them to and
 * from short unit strings.
 */
using System.Runtime.Serialization;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.TD.Contracts.Devices.AutomaticWeighing
{
    [DataContract]
    public class Device
    {
        [DataMember]
        public int DeviceDbId { get; set; }
        [DataMember]
        public string Building { get; set; }
        [DataMember]
        public string Floor { get; set; }
        [DataMember]
        public string LocationNotes { get; set; }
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
        /// <summary>
        /// Each unit enum has a matching converter, such as MassUnitOfMeasureConverter, that turns
        /// it into a symbol such as "kg".
        /// </summary>
        [DataMember]
        public MassUnitOfMeasure MassUnitOfMeasure { get; set; }
        [DataMember]
        public SpeedUnitOfMeasure SpeedUnitOfMeasure { get; set; }
        [DataMember]
        public int NumberOfLanes { get; set; }
        [DataMember]
        public decimal MaxBeltSpeed { get; set; }
        [DataMember]
        public bool IsBidirectional { get; set; }
        [DataMember]
        public decimal LaneWidth { get; set; }
        [DataMember]
        public LengthUnitOfMeasure LengthUnitOfMeasure { get; set; }
        /// <summary>
        /// Each Conveyor carries its own Ranges and InstrumentType; if the sender omits this
        /// element, it stays null after deserialization.
        /// </summary>
        [DataMember]
        public Conveyor[] Conveyors { get; set; }       
    }
}
