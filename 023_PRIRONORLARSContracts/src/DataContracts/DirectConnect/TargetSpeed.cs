using System;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    [Serializable]
    public sealed class TargetSpeed
    {
        /// <summary>
        /// Speed Unit Of Measure.
        /// </summary>
        public string SpeedUOM { get; init; }

        /// <summary>
        /// Target speed, in the unit given by SpeedUOM.
        /// </summary>
        public double Speed { get; init; }
    }
}
