/*
 * Three model categories. Dimensioning is the default value 0.
 */
namespace BELDAVIK.Devices.Legacy.ViewModel
{
    public enum ModelTypeEnum
    {
        Dimensioning,
        Barcode,
        Weighing
    }
}
