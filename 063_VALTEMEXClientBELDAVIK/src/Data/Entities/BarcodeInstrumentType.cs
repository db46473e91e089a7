/*
 * Persistent entity with an integer BarcodeInstrumentTypeId and a code string, separate from the
 * inherited Id that localization equality compares.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;


namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class BarcodeInstrumentType : DataEntityBase<IBarcodeInstrumentType>, IBarcodeInstrumentType
    {
        public virtual int BarcodeInstrumentTypeId { get; set; }

        public virtual string BarcodeInstrumentTypeCode { get; set; }
    }
}
