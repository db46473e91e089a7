using System;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    [Serializable]
    public sealed class MotorConfiguration
    {
        /// <summary>
        /// Manufacturer of the Motor
        /// </summary>
        public string Manufacturer { get; init; }

        /// <summary>
        /// Model of the Motor
        /// </summary>
        public string Model { get; init; }
    }
}
