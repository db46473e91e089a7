/*
 * Ties one device to a barcode instrument type, with a nullable server id and a change flag.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IDeviceBarcodeConfiguration : IEntity<IDeviceBarcodeConfiguration>
    {
        long? ServerId { get; set; }
        IDevice Device { get; set; }
        IBarcodeInstrumentType BarcodeInstrumentType { get; set; }
        bool DataHasChanged { get; set; }
    }
}
