/*
 * Identifies the XRTCCore software on a device by ID and version.
 */
using System;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    [Serializable]
    public sealed class XRTCCore
    {
        public string SoftwareID { get; init; }

        public string SoftwareVersion { get; init; }
    }
}
