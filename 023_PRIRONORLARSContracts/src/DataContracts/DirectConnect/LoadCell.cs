using System;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    [Serializable]
    public sealed class LoadCell
    {
        /// <summary>
        /// Manufacturer of the Load Cell.
        /// </summary>
        public string Manufacturer { get; init; }

        /// <summary>
        /// Model Name of the Load Cell.
        /// </summary>
        public string Model { get; init; }

        /// <summary>
        /// Type of the Load Cell.
        /// </summary>
        public string Type { get; init; }

        /// <summary>
        /// Serial number of the Load Cell.
        /// </summary>
        public string SerialNumber { get; init; }

        /// <summary>
        /// Firmware Version of the Load Cell.
        /// </summary>
        public string FirmwareVersion { get; init; }
    }
}
