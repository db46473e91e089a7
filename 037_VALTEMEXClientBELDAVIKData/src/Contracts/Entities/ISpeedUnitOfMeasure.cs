using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the SpeedUnitOfMeasure entity.
    /// </summary>
    public interface ISpeedUnitOfMeasure : IEntity, IEntity<ISpeedUnitOfMeasure>
    {
        string Name { get; set; }
    }
}
