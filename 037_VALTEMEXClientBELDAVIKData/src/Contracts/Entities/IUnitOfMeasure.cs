using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the UnitOfMeasure entity.
    /// </summary>
    public interface IUnitOfMeasure : IEntity, IEntity<IUnitOfMeasure>
    {
        string Name { get; set; }
    }
}
