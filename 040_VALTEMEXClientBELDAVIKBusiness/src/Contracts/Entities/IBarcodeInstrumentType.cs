/*
 * Declares a barcode instrument type with its own integer id property, a string code and a
 * description, alongside the IEntity and IValidate contracts.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the BarcodeInstrumentType entity.
    /// </summary>
    public interface IBarcodeInstrumentType : IEntity<IBarcodeInstrumentType>, IValidate
    {
        int BarcodeInstrumentTypeId { get; set; }
        string BarcodeInstrumentTypeCode { get; set; }
        string Description { get; set; }
    }
}
