using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the UnitOfMeasure entity, written from the members of Data/Entities/UnitOfMeasure.cs.
    /// </summary>
    public interface IUnitOfMeasure : IEntity, IEntity<IUnitOfMeasure>
    {
        string Name { get; set; }
    }
}
