/*
 * Maps tracking numbers of spare part order lines between data and business forms, copying the
 * identifier, the tracking number and the owning line's id. The line translation calls it for each
 * element of its TrackingNumbers list, so a null element comes out as a null element.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class SparePartOrderTrackingTranslations
    {
        public static ISparePartOrderTracking ToBusinessEntity(this Data.Contracts.Entities.ISparePartOrderTracking entity)
        {
            if (null == entity) return null;

            return new SparePartOrderTracking()
            {
                EntityId = entity.EntityId.ToType<ISparePartOrderTracking>(),
                TrackingNumber = entity.TrackingNumber,
                OrderDetailsId = entity.OrderDetailsId,
            };
        }

        public static Data.Contracts.Entities.ISparePartOrderTracking ToDataEntity(this ISparePartOrderTracking entity)
        {
            if (entity == null) return null;

            Data.Contracts.Entities.ISparePartOrderTracking entry = Container.Current.Resolve<Data.Contracts.Entities.ISparePartOrderTracking>();

            // OrderDetailsId is copied as a plain value rather than a reference to the line, so no
            // translation of the line is started from here.
            entry.EntityId.Id = entity.EntityId.Id;
            entry.OrderDetailsId = entity.OrderDetailsId;
            entry.TrackingNumber = entity.TrackingNumber;

            return entry;
        }
    }
}
