/*
 * Speed units, each with a fixed numeric value.
 */
namespace PRIRONOR.TD.Contracts.Devices.Enums
{
    public enum SpeedUnitOfMeasure
    {
        MeterPerSecond = 0,
        MeterPerMinute = 1,
        FeetPerSecond = 2,
        FeetPerMinute = 3
    }
}
