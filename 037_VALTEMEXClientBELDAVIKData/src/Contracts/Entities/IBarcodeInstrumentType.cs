using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Represents a barcode instrument type
    /// </summary>
    public interface IBarcodeInstrumentType : IEntity, IEntity<IBarcodeInstrumentType>
    {
        /// <summary>
        /// Gets or sets the BarcodeInstrumentType's Id
        /// </summary>
        int BarcodeInstrumentTypeId { get; set; }

        /// <summary>
        /// Gets or sets the BarcodeInstrumentType's Code
        /// </summary>
        string BarcodeInstrumentTypeCode { get; set; }

        /// <summary>
        /// Gets or sets the BarcodeInstrumentType's Description
        /// </summary>
        string Description { get; set; }
    }
}
