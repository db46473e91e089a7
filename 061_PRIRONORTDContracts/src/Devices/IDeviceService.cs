using System.ServiceModel;
using PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.TD.Contracts.Devices.Faults;

namespace PRIRONOR.TD.Contracts.Devices
{
    /// <summary>
    /// Contract for device service
    /// </summary>
    [ServiceContract]
    public interface IDeviceService
    {
        /// <summary>
        /// Get device type by id
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DeviceNotFoundFault))]
        DeviceType GetDeviceType(int id);

        /// <summary>
        /// Get automatic weighing device by id
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DeviceNotFoundFault))]
        [FaultContract(typeof(InvalidDeviceTypeFault))]
        Device GetAutomaticWeighingDevice(int id);

        /// <summary>
        /// Unlike GetAutomaticWeighingDevice, this declares no faults.
        /// </summary>
        [OperationContract]
        Device TryGetAutomaticWeighingDevice(int id);

        /// <summary>
        /// Declares no faults, so a service that cannot be reached surfaces as a communication
        /// exception.
        /// </summary>
        [OperationContract]
        bool IsServiceWorking();
    }
}
