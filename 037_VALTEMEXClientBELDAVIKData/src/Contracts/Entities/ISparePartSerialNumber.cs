/*
 * Declares a serial number string tied back to the spare part it belongs to.
 */
using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the SparePartSerialNumber entity.
    /// </summary>
    public interface ISparePartSerialNumber : IEntity, IEntity<ISparePartSerialNumber>
    {
        string SerialNumber { get; set; }
        ISparePart SparePart { get; set; }
    }
}
