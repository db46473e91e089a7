/*
 * Carries the test loads reported in a device configuration, together with the time that
 * configuration snapshot was taken.
 */
using System;
using System.Collections.ObjectModel;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    [Serializable]
    public sealed class AWIDeviceConfigTestLoads
    {
        /// <summary>
        /// TimeStamp of AWIDeviceConfig%lt;ConfigInfoType> request
        /// </summary>
        public DateTime ConfigurationSnapshotTimestamp { get; init; }

        public Collection<TestLoad> TestLoads { get; init; }
    }
}
