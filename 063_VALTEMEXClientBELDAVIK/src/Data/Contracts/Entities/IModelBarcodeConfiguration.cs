/*
 * Model-level barcode setup that holds only a barcode instrument type.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IModelBarcodeConfiguration : IEntity, IEntity<IModelBarcodeConfiguration>
    {
        IBarcodeInstrumentType BarcodeInstrumentType { get; set; }
    }
}
