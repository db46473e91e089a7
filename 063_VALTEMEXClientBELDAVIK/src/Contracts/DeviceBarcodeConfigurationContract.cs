/*
 * Holds a barcode configuration tied to a device by DeviceServerId; its own ServerId may be null.
 */
namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    public class DeviceBarcodeConfigurationContract
    {
        public long? ServerId { get; set; }
        public long DeviceServerId { get; set; }
        public string BarcodeInstrumentType { get; set; }
        public bool CustomConfiguration { get; set; }
    }
}
