/*
 * Translates a spare part order status between data and business forms, carrying the id, Code and
 * Description; null in gives null out. The class is spelled SparePaart. Extension calls resolve by
 * receiver type and never name the class, so the spelling only matters where the class is called
 * by name.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using IDataElements = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class SparePaartOrderStatusTranslations
    {
        public static ISparePartOrderStatus ToBusinessEntity(this IDataElements.ISparePartOrderStatus entity)
        {
            if (entity == null) return null;
            
            return new SparePartOrderStatus()
                {
                    EntityId = entity.EntityId.ToType<ISparePartOrderStatus>(),
                    Code = entity.Code,
                    Description = entity.Description
                };
        }

        public static IDataElements.ISparePartOrderStatus ToDataEntity(this ISparePartOrderStatus entity)
        {
            if (entity == null) return null;

            // Resolved from the container, then filled. Only EntityId.Id is set, so the resolved
            // instance must carry an EntityId.
            var newEntity = Container.Current.Resolve<IDataElements.ISparePartOrderStatus>();

            newEntity.EntityId.Id = entity.EntityId.Id;
            newEntity.Code = entity.Code;
            newEntity.Description = entity.Description;

            return newEntity;
        }
    }
}
