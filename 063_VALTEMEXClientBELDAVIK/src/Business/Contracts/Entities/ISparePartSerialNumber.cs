/*
 * One serial number string belonging to a spare part; ISparePart holds a list of these.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    #endregion

    public interface ISparePartSerialNumber : IEntity<ISparePartSerialNumber>, IValidate
    {
        string SerialNumber { get; set; }

        ISparePart SparePart { get; set; }
    }
}
