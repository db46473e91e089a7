/*
 * Serializable description of one conveyor of an automatic weighing device, nested in
 * Device.Conveyors.
 */
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Devices.AutomaticWeighing
{
    [DataContract]
    public class Conveyor
    {
        [DataMember]
        public int Number { get; set; }

        [DataMember]
        public decimal Length { get; set; }

        [DataMember]
        public Devices.Enums.InstrumentType InstrumentType { get; set; }

        /// <summary>
        /// Elements may be HighResolutionRange instances, because Range declares that type as known
        /// for serialization.
        /// </summary>
        [DataMember]
        public Range[] Ranges { get; set; }

        [DataMember]
        public bool SumScale { get; set; }
    }
}
