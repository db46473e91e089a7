/*
 * Length units, each with a fixed numeric value.
 */
namespace PRIRONOR.TD.Contracts.Devices.Enums
{
    public enum LengthUnitOfMeasure
    {
        Inch = 0,
        Centimeter = 1,
        Meter = 2,
        Millimeter = 3,
        Feet = 4
    }
}
