/*
 * Device kinds with fixed integer values from 0 to 19. Other is 0, which makes it the value of an
 * unset field, and the explicit numbers stay the same if members are reordered.
 */
namespace PRIRONOR.TD.Contracts.Devices.Enums
{
    /// <summary>
    /// Device types
    /// </summary>
    public enum DeviceType
    {
        Other = 0,
        CheckWeigher = 1,
        AutomaticWeighing = 2,
        Barcode = 3,
        Titrator = 4,
        Weighing = 5,
        MetalDetector = 6,
        Thermal = 7,
        Terminal = 8,
        XRay = 9,
        Accessories = 10,
        AutoChem = 11,
        DRInstrument = 12,
        Dimensioning = 13,
        Pipettes = 14,
        Ph = 15,
        Pro = 16,
        Vision = 17,
        Quantos = 18,
        UvVis = 19,
    }
}
