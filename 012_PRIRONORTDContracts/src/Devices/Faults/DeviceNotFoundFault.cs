using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Devices.Faults
{
    /// <summary>
    /// Thrown when device requested for info doesn't exist
    /// </summary>
    [DataContract]
    public class DeviceNotFoundFault
    {
        /// <summary>
        /// Id of the device requested by a client
        /// </summary>
        [DataMember]
        public int DeviceId { get; set; }
    }
}
