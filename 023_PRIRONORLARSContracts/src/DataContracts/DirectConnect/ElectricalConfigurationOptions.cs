using System;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    [Serializable]
    public sealed class ElectricalConfigurationOptions
    {
        /// <summary>
        /// Manufacturer of the Device
        /// </summary>
        public string DeviceManufacturer { get; init; }

        /// <summary>
        /// Model of the Device
        /// </summary>
        public string DeviceModel { get; init; }

        /// <summary>
        /// Serial number of the Device
        /// </summary>
        public string DeviceSerialNo { get; init; }

        /// <summary>
        /// Industrial PC details, including its operating system and application software version.
        /// </summary>
        public IndustrialPCConfiguration IndustrialPCConfiguration { get; init; }

        public RealTimeControllerConfiguration RealTimeControllerConfiguration { get; init; }

        public MotorConfiguration MotorConfiguration { get; init; }

        public LoadCell LoadCell { get; init; }

        public Software Software { get; init; }

        public JunctionBox JunctionBox { get; init; }
    }
}
