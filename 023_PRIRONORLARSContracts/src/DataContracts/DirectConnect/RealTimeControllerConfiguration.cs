using System;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    [Serializable]
    public sealed class RealTimeControllerConfiguration
    {
        /// <summary>
        /// Model of the Real Time Controller.
        /// </summary>
        public string Model { get; init; }

        /// <summary>
        /// Version and Revision of the Real Time Controller.
        /// </summary>
        public string Version_Revision { get; init; }

        /// <summary>
        /// True, if I/O extension is installed.
        /// </summary>
        public bool IOExtension { get; init; }

        /// <summary>
        /// True, if FIM module is installed.
        /// </summary>
        public bool FIMModule { get; init; }
    }
}
