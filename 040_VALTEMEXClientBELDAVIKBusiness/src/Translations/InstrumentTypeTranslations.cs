/*
 * Converts instrument types between the data contract and the business InstrumentType, copying
 * identifier, Code and Description; ModelTypeInstrumentTranslations uses it for its nested
 * InstrumentType.
 */
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class InstrumentTypeTranslations
    {
        public static Contracts.Entities.IInstrumentType ToBusinessEntity(this Data.Contracts.Entities.IInstrumentType entity)
        {
            if (entity == null)
                return null;
            // EntityId is converted as a whole with ToType to the business interface; the reverse
            // direction copies just the Id into a resolved instance.
            return new InstrumentType
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.IInstrumentType>(),
                Code = entity.Code,
                Description = entity.Description
            };
        }

        public static Data.Contracts.Entities.IInstrumentType ToDataEntity(this Contracts.Entities.IInstrumentType entity)
        {
            if (entity == null)
                return null;
            var retVal = Container.Current.Resolve<Data.Contracts.Entities.IInstrumentType>();
            retVal.EntityId.Id = entity.EntityId.Id;
            retVal.Code = entity.Code;
            retVal.Description = entity.Description;
            return retVal;
        }
    }
}
