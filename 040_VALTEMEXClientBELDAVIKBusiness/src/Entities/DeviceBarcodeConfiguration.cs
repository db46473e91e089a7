/*
 * Links a device to its barcode instrument type, with a nullable server id. Only the instrument
 * type goes through DataChangeCheck. ServerId and Device are plain auto-properties.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Represents the barcode configuration of a device in the system.
    /// </summary>
    public class DeviceBarcodeConfiguration : DataChangedEntityBase<IDeviceBarcodeConfiguration>, IDeviceBarcodeConfiguration
    {
        /// <summary>
        /// Backing field for BarcodeInstrumentType, written only through DataChangeCheck.
        /// </summary>
        private IBarcodeInstrumentType _barcodeInstrumentType;

        #region IValidate

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Every instance is valid, including one with a null Device or instrument type.
            return new ValidationResult { IsValid = true };
        }

        #endregion IValidate

        #region IDeviceBarcodeConfiguration Members

        /// <inheritdoc/>
        public long? ServerId { get; set; }

        /// <inheritdoc/>
        public IDevice Device { get; set; }

        /// <inheritdoc/>
        public IBarcodeInstrumentType BarcodeInstrumentType
        {
            get => _barcodeInstrumentType;
            // The field goes by reference so the base class can assign it during its change
            // handling.
            set => DataChangeCheck(ref _barcodeInstrumentType, value);
        }

        #endregion IDeviceBarcodeConfiguration Members
    }
}
