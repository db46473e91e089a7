/*
 * Converts model-type-to-instrument-type records between data and business entities, translating
 * both nested references, ModelType and InstrumentType, and copying MaxRange and the AllowClass,
 * AllowConfiguration and AllowUnitOfMeasure flags unchanged.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ModelTypeInstrumentTranslations
    {
        public static IModelTypeInstrument ToBusinessEntity(this Data.Contracts.Entities.IModelTypeInstrument entity)
        {
            if (entity == null)
                return null;
            // InstrumentType goes through InstrumentTypeTranslations, which maps null to null,
            // while ModelType uses its own ToBusinessEntity extension; MaxRange is copied as is,
            // with no range check or conversion.
            return new ModelTypeInstrument
            {
                EntityId = entity.EntityId.ToType<IModelTypeInstrument>(),
                ModelType = entity.ModelType.ToBusinessEntity(),
                InstrumentType = entity.InstrumentType.ToBusinessEntity(),
                MaxRange = entity.MaxRange,
                AllowClass = entity.AllowClass,
                AllowConfiguration = entity.AllowConfiguration,
                AllowUnitOfMeasure = entity.AllowUnitOfMeasure
            };
        }

        public static Data.Contracts.Entities.IModelTypeInstrument ToDataEntity(this IModelTypeInstrument entity)
        {
            if (entity == null)
                return null;
            // Both nested references are converted to data form before assignment, and the
            // resolved instance needs an existing EntityId because only its Id is written.
            var retVal = Container.Current.Resolve<Data.Contracts.Entities.IModelTypeInstrument>();
            retVal.EntityId.Id = entity.EntityId.Id;
            retVal.ModelType = entity.ModelType.ToDataEntity();
            retVal.InstrumentType = entity.InstrumentType.ToDataEntity();
            retVal.MaxRange = entity.MaxRange;
            retVal.AllowClass = entity.AllowClass;
            retVal.AllowConfiguration = entity.AllowConfiguration;
            retVal.AllowUnitOfMeasure = entity.AllowUnitOfMeasure;
            return retVal;
        }
    }
}
