using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the SparePartOrderStatus entity.
    /// </summary>
    public interface ISparePartOrderStatus : IEntity, IEntity<ISparePartOrderStatus>
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
