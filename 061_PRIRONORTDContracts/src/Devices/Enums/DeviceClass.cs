/*
 * Device classes with explicit values from 0 for Na up to 6.
 */
namespace PRIRONOR.TD.Contracts.Devices.Enums
{
    /// <summary>
    /// Device class
    /// </summary>
    public enum DeviceClass
    {
        Na = 0,
        I = 1,
        II = 2,
        III = 3,
        IIII = 4,
        IIIL = 5,
        IIIHD = 6,
    }
}
