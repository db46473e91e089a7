/*
 * Display names of dimensioner kinds as string constants. Comparisons against them are exact,
 * including spaces and capitalization.
 */
namespace BELDAVIK.Devices.Legacy.ViewModel
{
    public static class DimensionerType
    {
        public const string DynamicPallet = "Dynamic Pallet";
        public const string DynamicParcel = "Dynamic Parcel";
        public const string StaticParcel = "Static Parcel";
        public const string StaticPallet = "Static Pallet";
    }
}
