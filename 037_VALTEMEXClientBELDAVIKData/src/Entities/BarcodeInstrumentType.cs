/*
 * Persisted lookup entry for barcode instrument types, with a numeric identifier, a code and a
 * default description.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using System.Diagnostics.CodeAnalysis;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    public class BarcodeInstrumentType : DataEntityBase<IBarcodeInstrumentType>, IBarcodeInstrumentType
    {
        /// <summary>
        /// This is an int key declared here, separate from the base entity's key.
        /// </summary>
        public virtual int BarcodeInstrumentTypeId { get; set; }

        public virtual string BarcodeInstrumentTypeCode { get;set; }

        public virtual string Description { get; set; }
    }
}
