/*
 * Identifies the Xupdater software on a device by ID and version.
 */
using System;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    [Serializable]
    public sealed class Xupdater
    {
        public string SoftwareID { get; init; }

        public string SoftwareVersion { get; init; }
    }
}
