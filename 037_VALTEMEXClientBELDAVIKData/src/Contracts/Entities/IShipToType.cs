using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the ShipToType entity.
    /// </summary>
    public interface IShipToType : IEntity, IEntity<IShipToType>
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
