/*
 * Fault detail carrying the integer id of a missing device.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Devices.Faults
{
    [DataContract]
    public class DeviceNotFoundFault
    {
        [DataMember]
        public int DeviceId { get; set; }
    }
}
