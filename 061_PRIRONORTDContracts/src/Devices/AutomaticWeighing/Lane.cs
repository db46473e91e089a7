/*
 * One lane of a Device, with decimal belt speed and scale width and the conveyors that belong to
 * it.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Devices.AutomaticWeighing
{
    [DataContract]
    public class Lane
    {
        [DataMember]
        public int Number { get; set; }

        [DataMember]
        public decimal BeltSpeed { get; set; }

        [DataMember]
        public decimal ScaleWidth { get; set; }

        [DataMember]
        public Conveyor[] Conveyors { get; set; }
    }
}
