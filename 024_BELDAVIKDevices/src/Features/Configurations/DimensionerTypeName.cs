/*
 * Four text constants naming dimensioner kinds, each pairing dynamic or static with parcel or
 * pallet.
 */
namespace BELDAVIK.Devices.Features.Configurations
{
    public static class DimensionerTypeName
    {
        public const string DynamicPallet = "Dynamic Pallet";
        public const string DynamicParcel = "Dynamic Parcel";
        public const string StaticParcel = "Static Parcel";
        public const string StaticPallet = "Static Pallet";
    }
}
