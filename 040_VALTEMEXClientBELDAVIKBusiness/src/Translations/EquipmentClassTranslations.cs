/*
 * Converts equipment classes between data and business forms, copying the identifier and Name and
 * translating the nested EquipmentType with the EquipmentTypeTranslations extensions.
 */
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class EquipmentClassTranslations
    {
        public static Contracts.Entities.IEquipmentClass ToBusinessEntity(this Data.Contracts.Entities.IEquipmentClass entity)
        {
            if (entity == null)
                return null;
            // EquipmentType goes through its own translator, which returns null for a null type,
            // so a class without a type translates with a null EquipmentType.
            return new EquipmentClass
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.IEquipmentClass>(),
                EquipmentType = entity.EquipmentType.ToBusinessEntity(),
                Name = entity.Name
            };
        }

        public static Data.Contracts.Entities.IEquipmentClass ToDataEntity(this Contracts.Entities.IEquipmentClass entity)
        {
            if (entity == null)
                return null;
            var retVal = Container.Current.Resolve<Data.Contracts.Entities.IEquipmentClass>();
            retVal.EntityId.Id = entity.EntityId.Id;
            // The same nested translation runs toward the data side, where a null type also stays
            // null.
            retVal.EquipmentType = entity.EquipmentType.ToDataEntity();
            retVal.Name = entity.Name;
            return retVal;
        }
    }
}
