using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the SpeedTimeUnitOfMeasure entity, written from the members of Entities/SpeedTimeUnitOfMeasure.cs.
    /// </summary>
    public interface ISpeedTimeUnitOfMeasure : IEntity, IEntity<ISpeedTimeUnitOfMeasure>
    {
        string UnitOfMeasure { get; set; }
    }
}
