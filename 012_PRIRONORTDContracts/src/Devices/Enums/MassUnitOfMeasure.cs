/*
 * Mass units with fixed numeric values; Gram is 0 and therefore the default.
 */
namespace PRIRONOR.TD.Contracts.Devices.Enums
{
    public enum MassUnitOfMeasure
    {
        Gram = 0,
        Kilogram = 1,
        Pound = 2,
        Microgram = 3,
        Ounce = 4,
        Carat = 5,
        Milligram = 6,
        Ton = 7
    }
}
