/*
 * Three model types: dimensioning, barcode and weighing.
 */
namespace BELDAVIK.EVNOVIK.Model
{
    public enum ModelTypeEnum
    {
        Dimensioning,
        Barcode,
        Weighing
    }
}
