/*
 * Device class values; Empty is 0, so an unset field reads as Empty.
 */
namespace PRIRONOR.TD.Contracts.Devices.Enums
{
    public enum DeviceClass
    {
        Empty = 0,
        Na = 1,
        I = 2,
        II = 3,
        III = 4,
        IIII = 5,
        IIIL = 6,
        IIIHD = 7,
    }
}
