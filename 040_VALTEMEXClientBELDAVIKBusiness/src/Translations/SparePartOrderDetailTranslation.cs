/*
 * Translates a spare part order line between data and business forms, passing its spare part and
 * tracking numbers through their own translations. In the data direction the line also carries its
 * parent order, and that order's translation translates all its lines again. A per-thread set of
 * orders in progress stops an order from being translated again through its own lines. The
 * business direction never sets the parent order.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class SparePartOrderDetailTranslation
    {
        /// <summary>
        /// ThreadStatic gives each thread its own set, so concurrent translations do not see each
        /// other's orders; the field starts null on every thread and is created on first use below.
        /// </summary>
        [ThreadStatic]
        private static HashSet<object> ordersInTranslation;
        public static ISparePartOrderDetail ToBusinessEntity(this Data.Contracts.Entities.ISparePartOrderDetail entity)
        {
            if (null == entity) return null;

            SparePartOrderDetail result = new SparePartOrderDetail()
            {
                EntityId = entity.EntityId.ToType<ISparePartOrderDetail>(),
                SparePart = SparePartTranslations.ToBusinessEntity(entity.SparePart),
                Quantity = entity.Quantity,
                PartOrderId = entity.PartOrderId,
                SSTCode = entity.SSTCode,
                CompletionDate = entity.CompletionDate,
                IsCompleted = entity.IsCompleted,
            };

            if (entity.TrackingNumbers != null)
                result.TrackingNumbers = entity.TrackingNumbers.Select(x => x.ToBusinessEntity()).ToList();

            return result;
        }

        public static Data.Contracts.Entities.ISparePartOrderDetail ToDataEntity(this ISparePartOrderDetail entity)
        {
            if (entity == null) return null;

            Data.Contracts.Entities.ISparePartOrderDetail entry = Container.Current.Resolve<Data.Contracts.Entities.ISparePartOrderDetail>();

            entry.EntityId.Id = entity.EntityId.Id;
            entry.SparePart = entity.SparePart.ToDataEntity();
            // The parent order is translated again here, unless it is already being translated
            // on this thread through one of its own lines; then Order is left unset.
            if (ordersInTranslation == null) ordersInTranslation = new HashSet<object>();
            // Add returns false when the order is already in the set, and the block is then
            // skipped. A null Order also enters the block: ToDataEntity on null returns null, and
            // the finally removes nothing.
            if (entity.Order == null || ordersInTranslation.Add(entity.Order))
            {
                // The finally removes the order even if its translation throws, so it is not left
                // marked and later translations on this thread still set Order.
                try { entry.Order = entity.Order.ToDataEntity(); }
                finally { if (entity.Order != null) ordersInTranslation.Remove(entity.Order); }
            }
            entry.Quantity = entity.Quantity;
            entry.PartOrderId = entity.PartOrderId;
            entry.SSTCode = entity.SSTCode;
            entry.IsCompleted = entity.IsCompleted;
            entry.CompletionDate = entity.CompletionDate;

            if (entity.TrackingNumbers != null)
                entry.TrackingNumbers = entity.TrackingNumbers.Select(x => x.ToDataEntity()).ToList();

            return entry;
        }
    }
}
