/*
 * Lookup entry for a barcode instrument type. It holds an integer id alongside a code and a
 * description, all plain auto-properties.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class BarcodeInstrumentType : EntityBase<IBarcodeInstrumentType>, IBarcodeInstrumentType
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Always valid. An id of zero, the int default, passes just like any other value, and
            // so does a null code.
            return new ValidationResult { IsValid = true };
        }

        #endregion IValidate members

        #region IBarcodeInstrumentType Members

        /// <inheritdoc/>
        public int BarcodeInstrumentTypeId { get; set; }

        /// <inheritdoc/>
        public string BarcodeInstrumentTypeCode { get; set; }

        /// <inheritdoc/>
        public string Description { get; set; }

        #endregion IBarcodeInstrumentType Members
    }
}
