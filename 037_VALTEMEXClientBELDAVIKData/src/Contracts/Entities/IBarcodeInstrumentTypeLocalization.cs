/*
 * Localized barcode instrument type description that does not extend ILocalization. It holds the
 * concrete BarcodeInstrumentType and Language classes plus its own Description.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IBarcodeInstrumentTypeLocalization : IEntity, IEntity<IBarcodeInstrumentTypeLocalization>
    {
        BarcodeInstrumentType BarcodeInstrumentType { get; set; }
        Language Language { get; set; }
        string Description { get; set; }
    }
}
