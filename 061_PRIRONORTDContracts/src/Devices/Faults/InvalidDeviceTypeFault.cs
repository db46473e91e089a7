/*
 * Fault detail stating which DeviceType was expected when a device had a different type.
 */
using System.Runtime.Serialization;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.TD.Contracts.Devices.Faults
{
    [DataContract]
    public class InvalidDeviceTypeFault
    {
        [DataMember]
        public DeviceType ExpectedDeviceType { get; set; }
    }
}
