using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the SpeedUnitOfMeasure entity, written from the members of Entities/SpeedUnitOfMeasure.cs.
    /// </summary>
    public interface ISpeedUnitOfMeasure : IEntity, IEntity<ISpeedUnitOfMeasure>
    {
        string Name { get; set; }
    }
}
