using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the SpeedLengthUnitOfMeasure entity.
    /// </summary>
    public interface ISpeedLengthUnitOfMeasure : IEntity, IEntity<ISpeedLengthUnitOfMeasure>
    {
        string UnitOfMeasure { get; set; }
    }
}
