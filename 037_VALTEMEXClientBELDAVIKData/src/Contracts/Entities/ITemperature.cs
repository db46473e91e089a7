/*
 * Declares a temperature step of a model weighing configuration: its order, time interval, target
 * and tolerances above and below, all held as whole numbers.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the Temperature entity.
    /// </summary>
    public interface ITemperature : IEntity, IEntity<ITemperature>
    {
        IModelWeighingConfiguration Configuration { get; set; }
        long Order { get; set; }
        long TimeInterval { get; set; }
        long TargetTemp { get; set; }
        long ToleranceAbove { get; set; }
        long ToleranceBelow { get; set; }
        ITemperatureUnitOfMeasure UnitOfMeasure { get; set; }
    }
}
