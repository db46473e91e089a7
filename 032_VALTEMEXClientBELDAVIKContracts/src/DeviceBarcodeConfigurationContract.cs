/*
 * Links a device server id to a barcode instrument type; ServerId stays null until assigned.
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
