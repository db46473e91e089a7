/*
 * Maps range types between the data and business interfaces, copying the identifier, name and
 * number of ranges. Both directions return null for null input.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class RangeTypeTranslations
    {
        public static Contracts.Entities.IRangeType ToBusinessEntity(this Data.Contracts.Entities.IRangeType entity)
        {
            if (entity == null)
                return null;

            return new Entities.RangeType
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.IRangeType>(),
                Name = entity.Name,
                NumberOfRanges = entity.NumberOfRanges
            };
        }
        public static Data.Contracts.Entities.IRangeType ToDataEntity(this Contracts.Entities.IRangeType entity)
        {
            if (entity == null)
                return null;

            // The resolved data entity must already hold an EntityId; NumberOfRanges is copied as
            // is, with no range check.
            var dataEntity = Core.Container.Current.Resolve<Data.Contracts.Entities.IRangeType>();
            dataEntity.EntityId.Id = entity.EntityId.Id;
            dataEntity.Name = entity.Name;
            dataEntity.NumberOfRanges = entity.NumberOfRanges;

            return dataEntity;
        }
    }
}
