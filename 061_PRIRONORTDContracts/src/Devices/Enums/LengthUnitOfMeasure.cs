namespace PRIRONOR.TD.Contracts.Devices.Enums
{
    /// <summary>
    /// Length unit of measure
    /// </summary>
    public enum LengthUnitOfMeasure
    {
        /// <summary>
        /// The values are implicit, so reordering changes what is serialized.
        /// </summary>
        Inch,
        Centimeter,
        Meter,
        Millimeter,
        Feet,
    }
}
