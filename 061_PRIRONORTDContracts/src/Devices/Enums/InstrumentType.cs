/*
 * Instrument kinds with no explicit values, so they are numbered from 0 in declaration order.
 */
using System;

namespace PRIRONOR.TD.Contracts.Devices.Enums
{
    /// <summary>
    /// Instrument Type
    /// </summary>
    public enum InstrumentType
    {
        MultiInterval,
        MultipleRange,
        SingleRange,
        WindowComparator
    }
}
