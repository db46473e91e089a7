/*
 * WCF contract that looks up devices by integer id: the device's type, its automatic weighing
 * device (with declared faults), a Try variant, and a check that the service is running.
 */
using System.ServiceModel;
using PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.TD.Contracts.Devices.Faults;

namespace PRIRONOR.TD.Contracts.Devices
{
    [ServiceContract]
    public interface IDeviceService
    {
        [OperationContract]
        [FaultContract(typeof(DeviceNotFoundFault))]
        DeviceType GetDeviceType(int id);

        [OperationContract]
        [FaultContract(typeof(DeviceNotFoundFault))]
        [FaultContract(typeof(InvalidDeviceTypeFault))]
        Device GetAutomaticWeighingDevice(int id);

        /// <summary>
        /// Declares no faults, unlike GetAutomaticWeighingDevice.
        /// </summary>
        [OperationContract]
        Device TryGetAutomaticWeighingDevice(int id);

        [OperationContract]
        bool IsServiceWorking();
    }
}
