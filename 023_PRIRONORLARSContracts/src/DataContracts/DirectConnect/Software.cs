/*
 * Groups the ID and version records for the HMI, load-cell, XRTCCore and Xupdater software.
 */
using System;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    [Serializable]
    public sealed class Software
    {
        public HMI HMI { get; init; }

        public SoftwareLoadcell Loadcell { get; init; }

        public XRTCCore XRTCCore { get; init; }

        public Xupdater Xupdater { get; init; }
    }
}
