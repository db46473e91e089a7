/*
 * Translates spare part order statuses between data and business entities, copying the identifier,
 * code and description. The spare parts order translation calls it for the order's status in each
 * direction, and a null status stays null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class SparePaartOrderStatusTranslations
    {
        public static ISparePartOrderStatus ToBusinessEntity(this Data.Contracts.Entities.ISparePartOrderStatus entity)
        {
            if (null == entity) return null;

            return new SparePartOrderStatus()
            {
                EntityId = entity.EntityId.ToType<ISparePartOrderStatus>(),
                Code = entity.Code,
                Description=entity.Description,
            };
        }

        public static Data.Contracts.Entities.ISparePartOrderStatus ToDataEntity(this ISparePartOrderStatus entity)
        {
            if (entity == null) return null;

            Data.Contracts.Entities.ISparePartOrderStatus entry = Container.Current.Resolve<Data.Contracts.Entities.ISparePartOrderStatus>();

            // The identifier travels as its bare Id value; this direction does not go through
            // ToType.
            entry.EntityId.Id = entity.EntityId.Id;
            entry.Code = entity.Code;
            entry.Description = entity.Description;

            return entry;
        }
    }
}
