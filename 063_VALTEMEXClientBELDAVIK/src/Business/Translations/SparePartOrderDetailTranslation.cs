/*
 * Translates a spare part order line between data and business forms. The spare part and each
 * tracking number go through their own translations, and the tracking list is mapped only when the
 * source list is not null. The two directions are not symmetric: ToDataEntity also writes Order,
 * which ToBusinessEntity never reads, so a business detail built here gets no Order from this
 * code.
 */
using System.Linq;

using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using IDataElements = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class SparePartOrderDetailTranslation
    {
        public static ISparePartOrderDetail ToBusinessEntity(this IDataElements.ISparePartOrderDetail entity)
        {
            if (entity == null) return null;

            var newEntity = new SparePartOrderDetail()
            {
                EntityId = entity.EntityId.ToType<ISparePartOrderDetail>(),
                SparePart = entity.SparePart.ToBusinessEntity(),
                Quantity = entity.Quantity,
                PartOrderId = entity.PartOrderId,
                SSTCode = entity.SSTCode,
                CompletionDate = entity.CompletionDate,
                IsCompleted = entity.IsCompleted
            };

            // When the data list is null, TrackingNumbers keeps whatever value the new
            // SparePartOrderDetail starts with, instead of Select throwing on a null source.
            if (entity.TrackingNumbers != null)
            {
                newEntity.TrackingNumbers = entity.TrackingNumbers.Select(x => x.ToBusinessEntity()).ToList();
            }

            return newEntity;
        }

        public static IDataElements.ISparePartOrderDetail ToDataEntity(this ISparePartOrderDetail entity)
        {
            if (entity == null) return null;

            // Resolved from the container; its EntityId must already exist because only Id is
            // assigned.
            var newEntity = Container.Current.Resolve<IDataElements.ISparePartOrderDetail>();

            newEntity.EntityId.Id = entity.EntityId.Id;
            newEntity.SparePart = entity.SparePart.ToDataEntity();
            // Order is written only on this path; ToBusinessEntity does not copy it back.
            newEntity.Order = entity.Order.ToDataEntity();
            newEntity.Quantity = entity.Quantity;
            newEntity.PartOrderId = entity.PartOrderId;
            newEntity.SSTCode = entity.SSTCode;
            newEntity.IsCompleted = entity.IsCompleted;
            newEntity.CompletionDate = entity.CompletionDate;
            // Same null guard as the reverse path; a null list leaves the resolved instance's own
            // value in place.
            if (entity.TrackingNumbers != null)
            {
                newEntity.TrackingNumbers = entity.TrackingNumbers.Select(x => x.ToDataEntity()).ToList();
            }

            return newEntity;
        }
    }
}
