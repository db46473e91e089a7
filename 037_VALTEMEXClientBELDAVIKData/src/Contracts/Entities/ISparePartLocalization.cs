using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the SparePartLocalization entity.
    /// </summary>
    public interface ISparePartLocalization : ILocalization, IEntity, IEntity<ISparePartLocalization>
    {
        ISparePart SparePart { get; set; }
    }
}
