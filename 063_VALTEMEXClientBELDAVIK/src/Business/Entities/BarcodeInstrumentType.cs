/*
 * Names a barcode instrument type by an int BarcodeInstrumentTypeId and a code string. Both the
 * device and model barcode configurations reference it, and Validate accepts every instance
 * unconditionally.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class BarcodeInstrumentType : EntityBase<IBarcodeInstrumentType>, IBarcodeInstrumentType
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult
            {
                IsValid = true,
            };
        }

        public int BarcodeInstrumentTypeId { get; set; }
        public string BarcodeInstrumentTypeCode { get; set; }
    }
}
