/*
 * Names by number one conveyor a test load targets; TestLoad keeps a collection of these.
 */
using System;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    [Serializable]
    public sealed class TargetConveyor
    {
        /// <summary>
        /// ConveyorNumber
        /// </summary>
        public int ConveyorNumber { get; init; }
    }
}
