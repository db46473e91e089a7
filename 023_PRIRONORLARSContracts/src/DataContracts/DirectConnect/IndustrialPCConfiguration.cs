using System;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    [Serializable]
    public sealed class IndustrialPCConfiguration
    {
        /// <summary>
        /// Manufacturer of the Industrial PC
        /// </summary>
        public string Manufacturer { get; init; }

        /// <summary>
        /// Model of the Industrial PC
        /// </summary>
        public string Model { get; init; }

        /// <summary>
        /// OperatingSystem on Industrial PC
        /// </summary>
        public string OperatingSystem { get; init; }

        /// <summary>
        /// OperatingSystemRevision on Industrial PC
        /// </summary>
        public string OperatingSystemRevision { get; init; }

        /// <summary>
        /// Version of installed Xspson
        /// </summary>
        public string ApplicationSoftwareVersion { get; init; }

    }
}
