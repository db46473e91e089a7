/*
 * Holds one row of a device search: the device, its owning customer and its building, floor and
 * room. The selector raises DeviceCustomerSelected from the row's CustomerLocationNumber,
 * CustomerName and SerialNumber.
 */
namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels.Impl
{
    public class IBaseCustomerDeviceDto
    {
        public long DeviceId { get; set; }

        public int CustomerId { get; set; }

        public string CustomerLocationNumber { get; set; }

        public string SerialNumber { get; set; }

        public string CustomerName { get; set; }

        public string AssetNumber { get; set; }

        public string Model { get; set; }

        public string Building { get; set; }

        public string Floor { get; set; }

        public string Room { get; set; }
    }
}
