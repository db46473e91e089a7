/*
 * Translates certification cases between data and business forms. The business direction copies
 * the id, case number, server id and two flags, and translates the Equipments list only when the
 * caller asks for it. The data direction writes the same scalar fields but no equipment.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    /// <summary>
    /// The class is internal, so these extensions are used only inside this assembly.
    /// </summary>
    internal static class CertificationCaseTranslations
    {
        public static ICertificationCase ToBusinessEntity(this Data.Contracts.Entities.ICertificationCase entity, bool loadEquipment)
        {
            if (entity == null)
                return null;

            CertificationCase result = new CertificationCase()
            {
                EntityId = entity.EntityId.ToType<ICertificationCase>(),

                CaseNumber = entity.CaseNumber,
                ServerId = entity.ServerId,
                IsDeleted = entity.IsDeleted,
                IsDefault = entity.IsDefault
            };

            // When loadEquipment is true, entity.Equipments must not be null, because Select
            // throws on a null source; each item is translated into a new List.
            if (loadEquipment)
                  result.Equipments=new List<IEquipment>( entity.Equipments.Select<Data.Contracts.Entities.IEquipment,IEquipment>( x=>x.ToBusinessEntity()));

            return result;
        }

        public static Data.Contracts.Entities.ICertificationCase ToDataEntity(this ICertificationCase entity)
        {
            if (entity == null) return null;
            // Built directly as Data.Entities.CertificationCase instead of being resolved from the
            // Container as the other translations here do.
            Data.Entities.CertificationCase result = new Data.Entities.CertificationCase();
            result.EntityId.Id = entity.EntityId.Id ;

            result.CaseNumber = entity.CaseNumber;
            result.ServerId = entity.ServerId;
            result.IsDeleted = entity.IsDeleted;
            result.IsDefault = entity.IsDefault;

            return result;
        }
    }
}
