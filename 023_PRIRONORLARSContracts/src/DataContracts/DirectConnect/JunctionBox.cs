using System;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    [Serializable]
    public sealed class JunctionBox
    {
        /// <summary>
        /// Type of the JunctionBox
        /// </summary>
        public string Type { get; init; }
    }
}
