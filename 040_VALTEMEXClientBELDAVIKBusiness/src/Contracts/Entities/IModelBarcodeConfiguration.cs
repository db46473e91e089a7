namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    /// <summary>
    /// Barcode configuration interface.
    /// </summary>
    public interface IModelBarcodeConfiguration : IEntity<IModelBarcodeConfiguration>, IValidate
    {
        /// <summary>
        /// Gets or sets instrument.
        /// </summary>
        IBarcodeInstrumentType BarcodeInstrumentType
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets model.
        /// </summary>
        IModel Model
        {
            get; set;
        }

        /// <summary>
        /// Name of this configuration.
        /// </summary>
        string Name
        {
            get; set;
        }
    }
}
