/*
 * Links a model type to an instrument type, with an optional maximum range and three flags:
 * AllowClass, AllowConfiguration and AllowUnitOfMeasure. The flags default to false, and MaxRange
 * defaults to null.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ModelTypeInstrument : DataEntityBase<IModelTypeInstrument>, IModelTypeInstrument
    {
        public virtual IModelType ModelType { get; set; }
        public virtual IInstrumentType InstrumentType { get; set; }
        public virtual int? MaxRange { get; set; }
        public virtual bool AllowClass { get; set; }
        public virtual bool AllowConfiguration { get; set; }
        public virtual bool AllowUnitOfMeasure { get; set; }
    }

}
