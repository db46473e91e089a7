/*
 * Pairs a model type with an instrument type, an optional maximum range and flags allowing class,
 * configuration and unit of measure.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IModelTypeInstrument : IEntity, IEntity<IModelTypeInstrument>
    {
        IModelType ModelType { get; set; }
        IInstrumentType InstrumentType { get; set; }
        int? MaxRange { get; set; }
        bool AllowClass { get; set; }
        bool AllowConfiguration { get; set; }
        bool AllowUnitOfMeasure { get; set; }
    }
}
