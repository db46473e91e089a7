/*
 * Contract for a cacheable link between a model type and an instrument type, with an optional
 * maximum range and three allow flags for class, configuration and unit of measure.
 */
using System;
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IModelTypeInstrument : IEntity<IModelTypeInstrument>, ICacheable
    {
        IModelType ModelType { get; set; }

        IInstrumentType InstrumentType { get; set; }        

        Nullable<int> MaxRange { get; set; }

        bool AllowClass { get; set; }
        bool AllowConfiguration { get; set; }
        bool AllowUnitOfMeasure { get; set; }
    }
}
