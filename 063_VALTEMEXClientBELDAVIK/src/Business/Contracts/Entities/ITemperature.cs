/*
 * One ordered temperature entry of a model weighing configuration: a target temperature, a time
 * interval, and tolerances above and below, in a given unit.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using VALTEMEX.Core;

    #endregion

    public interface ITemperature : IEntity<ITemperature>
    {
        #region Properties...

        IModelWeighingConfiguration Configuration { get; set; }

        long Order { get; set; }

        long TimeInterval { get; set; }

        long TargetTemp { get; set; }

        long ToleranceAbove { get; set; }

        long ToleranceBelow { get; set; }

        ITemperatureUnitOfMeasure UnitOfMeasure { get; set; }

        #endregion Properties...
    }
}
