using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the TemperatureUnitOfMeasure entity.
    /// </summary>
    public interface ITemperatureUnitOfMeasure : IEntity, IEntity<ITemperatureUnitOfMeasure>
    {
        string Name { get; set; }
    }
}
