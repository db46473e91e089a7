using System;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    [Serializable]
    public class AWIDeviceConfigElectrical
    {
        /// <summary>
        /// TimeStamp of AWIDeviceConfig%lt;ConfigInfoType> request
        /// </summary>
        public DateTime ConfigurationSnapshotTimestamp { get; init; }

        /// <summary>
        /// ConfigurationOption is returning as ElectricalConfigurationOption for the ConfigInfoType="Electrical"
        /// </summary>
        public ElectricalConfigurationOptions ElectricalConfigurationOptions { get; init; }
    }
}
