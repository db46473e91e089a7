/*
 * One conveyor within a Lane, holding its number, decimal length, instrument type, a SumScale flag
 * and an array of ranges that may contain HighResolutionRange items.
 */
using System.Runtime.Serialization;
using PRIRONOR.TD.Contracts.Devices.Enums;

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
        public InstrumentType InstrumentType { get; set; }
        [DataMember]
        public Range[] Ranges { get; set; }

        [DataMember]
        public bool SumScale { get; set; }
    }
}
