/*
 * Model-level barcode configuration that adds a BarcodeInstrumentType reference to
 * ModelConfiguration. Unlike in DeviceBarcodeConfiguration, that reference is a plain
 * auto-property here, and Validate always returns valid.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class ModelBarcodeConfiguration : ModelConfiguration<IModelBarcodeConfiguration>, IModelBarcodeConfiguration
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        public IBarcodeInstrumentType BarcodeInstrumentType { get; set; }
    }
}
