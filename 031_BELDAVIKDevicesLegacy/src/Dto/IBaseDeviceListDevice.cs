/*
 * Text fields shared by device rows in a list. ModelName is read-only at this level, while every
 * other member can be set.
 */
namespace BELDAVIK.Devices.Legacy.Dto
{
    public interface IBaseDeviceListDevice
    {
        string SerialNumber { get; set; }
        string AssetNumber { get; set; }
        string ModelName { get;}
        string ReferenceProductDescription { get; set; }
        string Building { get; set; }
        string Room { get; set; }
        string Floor { get; set; }
        string AltAssetNumber { get; set; }
        string Department { get; set; }
        string System { get; set; }
    }
}
