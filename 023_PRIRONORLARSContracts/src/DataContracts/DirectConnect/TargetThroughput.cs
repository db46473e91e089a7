using System;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    [Serializable]
    public sealed class TargetThroughput
    {
        /// <summary>
        /// Number of Items per Minute.
        /// </summary>
        public int ItemsPerMinute { get; init; }
    }
}
