/*
 * Load-cell software ID and version, kept apart from the LoadCell hardware description.
 */
using System;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    [Serializable]
    public sealed class SoftwareLoadcell
    {
        public string SoftwareID { get; init; }

        public string SoftwareVersion { get; init; }
    }
}
