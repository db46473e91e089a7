/*
 * Translates equipment types between data and business forms, carrying only the identifier and
 * Name; EquipmentClassTranslations and EquipmentTranslations call it for their nested
 * EquipmentType.
 */
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class EquipmentTypeTranslations
    {
        public static Contracts.Entities.IEquipmentType ToBusinessEntity(this Data.Contracts.Entities.IEquipmentType entity)
        {
            // Null input returns null, which those callers rely on to pass a missing type through.
            if (entity == null)
                return null;
            return new EquipmentType
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.IEquipmentType>(),
                Name = entity.Name,                
            };
        }

        public static Data.Contracts.Entities.IEquipmentType ToDataEntity(this Contracts.Entities.IEquipmentType entity)
        {
            if (entity == null)
                return null;
            // The resolved data instance must already hold an EntityId, because only its Id is
            // assigned.
            var retVal = Container.Current.Resolve<Data.Contracts.Entities.IEquipmentType>();
            retVal.EntityId.Id = entity.EntityId.Id;
            retVal.Name = entity.Name;            
            return retVal;
        }
    }
}
