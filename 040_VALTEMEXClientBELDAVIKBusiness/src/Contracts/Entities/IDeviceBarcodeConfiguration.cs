namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    /// <summary>
    /// Barcode configuration interface.
    /// </summary>
    public interface IDeviceBarcodeConfiguration : IEntity<IDeviceBarcodeConfiguration>, IValidate
    {
        /// <summary>
        /// Nullable: null until the configuration has a server-side id.
        /// </summary>
        long? ServerId
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets instrument.
        /// </summary>
        IDevice Device
        {
            get; set;
        }

        /// <summary>
        /// Gets or set barcode instrument type.
        /// </summary>
        IBarcodeInstrumentType BarcodeInstrumentType
        {
            get; set;
        }
    }
}
