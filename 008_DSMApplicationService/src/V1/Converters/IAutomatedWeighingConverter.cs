using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace DSMApplication.Service.V1.Converters
{
    /// <summary>
    /// Interface to map a DSM object to DAP object and vice-versa for AW
    /// </summary>
    public interface IAutomatedWeighingConverter
    {
        /// <summary>
        /// Maps DSM service models to Automated Weighing DAP Device.
        /// </summary>
        /// <param name="id">DeviceID</param>
        /// <param name="device">The device</param>
        /// <param name="deviceConfiguration">The device Configuration</param>
        PRIRONOR.TD.Contracts.Devices.AutomaticWeighing.Device Convert(int id, IDevice device,
            IDeviceAutomaticWeighingConfiguration deviceConfiguration);
    }
}
