/*
 * Contract for a named, validatable configuration that pairs a model with a barcode instrument
 * type.
 */
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IModelBarcodeConfiguration : IEntity<IModelBarcodeConfiguration>, IValidate
    {
        IBarcodeInstrumentType BarcodeInstrumentType { get; set; }

        IModel Model { get; set; }

        string Name { get; set; }
    }
}
