/*
 * Instrument range types, each with a fixed numeric value.
 */
namespace PRIRONOR.TD.Contracts.Devices.Enums
{
    public enum InstrumentType
    {
        MultiInterval = 0,
        MultipleRange = 1,
        SingleRange = 2,
        WindowComparator = 3
    }
}
