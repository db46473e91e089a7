/*
 * Converts versions between a string name on the data side and a System.Version on the business
 * side. Parsing uses the Version constructor, which throws on a null, single-part or non-numeric
 * name. The round trip normalizes numbers; for example, "1.02" parses to 1.2 and is written back
 * as "1.2".
 */
using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class VersionTranslations
    {
        public static Contracts.Entities.IVersion ToBusinessEntity(this Data.Contracts.Entities.IVersion entity)
        {
            if (entity == null)
                return null;

            return new Entities.Version
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.IVersion>(),
                Name = new System.Version(entity.Name)
            };
        }
        public static Data.Contracts.Entities.IVersion ToDataEntity(this Contracts.Entities.IVersion entity)
        {
            if (entity == null)
                return null;

            var dataEntity = Core.Container.Current.Resolve<Data.Contracts.Entities.IVersion>();
            dataEntity.EntityId.Id = entity.EntityId.Id;
            dataEntity.Name = entity.Name.ToString();

            return dataEntity;
        }
    }
}
