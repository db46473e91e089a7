/*
 * Data contract that identifies a device to the assignments service by its serial number.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Assignments
{
    [DataContract]
    public sealed class DeviceRequest
    {
        [DataMember]
        public string SerialNumber { get; set; }
    }
}
