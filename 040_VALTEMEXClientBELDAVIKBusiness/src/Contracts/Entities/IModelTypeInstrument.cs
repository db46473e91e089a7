/*
 * Declares a cacheable link between an IModelType and an IInstrumentType. It carries an optional
 * maximum range and flags that allow class, configuration and unit of measure choices.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    public interface IModelTypeInstrument : IEntity<IModelTypeInstrument>, ICacheable
    {
        IModelType ModelType
        {
            get; set;
        }

        IInstrumentType InstrumentType
        {
            get; set;
        }

        /// <summary>
        /// This is nullable, so a link may carry no maximum range value.
        /// </summary>
        int? MaxRange
        {
            get; set;
        }

        bool AllowClass
        {
            get; set;
        }

        bool AllowConfiguration
        {
            get; set;
        }

        bool AllowUnitOfMeasure
        {
            get; set;
        }
    }
}
