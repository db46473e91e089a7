using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the ShippingMethod entity.
    /// </summary>
    public interface IShippingMethod : IEntity, IEntity<IShippingMethod>
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
