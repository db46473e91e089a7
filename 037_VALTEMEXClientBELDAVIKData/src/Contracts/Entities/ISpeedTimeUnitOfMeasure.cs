using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the SpeedTimeUnitOfMeasure entity.
    /// </summary>
    public interface ISpeedTimeUnitOfMeasure : IEntity, IEntity<ISpeedTimeUnitOfMeasure>
    {
        string UnitOfMeasure { get; set; }
    }
}
