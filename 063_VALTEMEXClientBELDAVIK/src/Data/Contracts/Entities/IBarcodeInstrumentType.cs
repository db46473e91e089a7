using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Defines required method signatures an IBarcodeInstrumentType object implements.
    /// </summary>
    public interface IBarcodeInstrumentType : IEntity<IBarcodeInstrumentType>
    {
        /// <summary>
        /// Gets or sets the barcode instrument type identifier.
        /// </summary>
        /// <value>
        /// The barcode instrument type identifier.
        /// </value>
        int BarcodeInstrumentTypeId { get; set; }

        /// <summary>
        /// Gets or sets the code of barcode instrument type.
        /// </summary>
        /// <value>
        /// The code of barcode instrument type.
        /// </value>
        string BarcodeInstrumentTypeCode { get; set; }
    }

    /// <summary>
    /// Defines required method signatures an IBarcodeInstrumentTypeLocalization object implements.
    /// </summary>
    public interface IBarcodeInstrumentTypeLocalization : IEntity<IBarcodeInstrumentTypeLocalization>
    {
        /// <summary>
        /// Gets or sets the barcode instrument type.
        /// </summary>
        /// <value>
        /// The barcode instrument type.
        /// </value>
        BarcodeInstrumentType BarcodeInstrumentType { get; set; }

        /// <summary>
        /// Gets or sets the Language.
        /// </summary>
        /// <value>
        /// The Language.
        /// </value>
        Language Language { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        string Description { get; set; }
    }
}
