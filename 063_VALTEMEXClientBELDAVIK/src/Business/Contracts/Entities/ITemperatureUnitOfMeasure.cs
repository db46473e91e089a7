/*
 * A cacheable temperature unit of measure that carries only a name; ITemperature and
 * ITemperatureTolerance reference it.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    #endregion

    public interface ITemperatureUnitOfMeasure : IEntity<ITemperatureUnitOfMeasure>, ICacheable
    {
        #region Properties...

        string Name { get; set; }

        #endregion Properties...
    }
}
