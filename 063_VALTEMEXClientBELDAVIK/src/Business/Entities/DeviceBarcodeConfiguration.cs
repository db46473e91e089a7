/*
 * Ties a device to the barcode instrument type it uses. Only BarcodeInstrumentType goes through
 * DataChangeCheck, which receives the backing field by reference and so controls the write.
 * ServerId and Device are plain auto-properties, and Validate always returns valid.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class DeviceBarcodeConfiguration : DataChangedEntityBase<IDeviceBarcodeConfiguration>, IDeviceBarcodeConfiguration
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        public long? ServerId { get; set; }

        public IDevice Device { get; set; }

        private IBarcodeInstrumentType _barcodeInstrumentType;
        public IBarcodeInstrumentType BarcodeInstrumentType
        {
            get { return _barcodeInstrumentType; }
            set { DataChangeCheck(ref _barcodeInstrumentType, value); }
        }
    }
}
