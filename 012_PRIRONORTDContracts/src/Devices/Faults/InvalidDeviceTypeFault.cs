using System.Runtime.Serialization;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.TD.Contracts.Devices.Faults
{
    /// <summary>
    /// Thrown when device type requested for info doesn't match the type of device requested
    /// </summary>
    [DataContract]
    public class InvalidDeviceTypeFault
    {
        /// <summary>
        /// Expected device type
        /// </summary>
        [DataMember]
        public DeviceType ExpectedDeviceType { get; set; }
    }
}
