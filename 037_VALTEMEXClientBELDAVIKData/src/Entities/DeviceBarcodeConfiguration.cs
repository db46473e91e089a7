/*
 * Links a device to its barcode instrument type, together with an optional server id and a
 * data-changed flag.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;


    public class DeviceBarcodeConfiguration : DataEntityBase<IDeviceBarcodeConfiguration>, IDeviceBarcodeConfiguration
    {
        #region Public Properties

        /// <summary>
        /// The id stays null until the server has assigned one.
        /// </summary>
        public virtual long? ServerId { get; set; }

        public virtual IDevice Device { get; set; }

        public virtual IBarcodeInstrumentType BarcodeInstrumentType { get; set; }

        public virtual bool DataHasChanged { get; set; }

        #endregion
    }
}
