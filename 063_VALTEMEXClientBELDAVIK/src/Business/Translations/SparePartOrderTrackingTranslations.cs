/*
 * Translates a tracking number entry between data and business forms, copying the id,
 * TrackingNumber and OrderDetailsId. Null in gives null out.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using IDataElements = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class SparePartOrderTrackingTranslations
    {
        public static ISparePartOrderTracking ToBusinessEntity(this IDataElements.ISparePartOrderTracking entity)
        {
            if (entity == null) return null;

            return new SparePartOrderTracking()
            {
                EntityId = entity.EntityId.ToType<ISparePartOrderTracking>(),
                TrackingNumber = entity.TrackingNumber,
                OrderDetailsId = entity.OrderDetailsId
            };
        }

        public static IDataElements.ISparePartOrderTracking ToDataEntity(this ISparePartOrderTracking entity)
        {
            if (entity == null) return null;

            // Resolved from the container; its EntityId must already exist because only Id is
            // assigned.
            var newEntity = Container.Current.Resolve<IDataElements.ISparePartOrderTracking>();

            newEntity.EntityId.Id = entity.EntityId.Id;
            newEntity.OrderDetailsId = entity.OrderDetailsId;
            newEntity.TrackingNumber = entity.TrackingNumber;

            return newEntity;
        }
    }
}
