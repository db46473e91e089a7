/*
 * Translates spare parts orders between data and business forms. Plain values are copied, while
 * ship-to, shipping method and status go through their own translations and the lines go through
 * SparePartOrderDetailTranslation. In the data direction each line translates its parent order
 * again, so this method is re-entered from inside itself. The line translation's per-thread set of
 * orders in progress ends that re-entry after one nested level.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class SparePartsOrderTranslations
    {
        public static ISparePartsOrder ToBusinessEntity(this Data.Contracts.Entities.ISparePartsOrder entity)
        {
            if (null == entity) return null;

            SparePartsOrder result = new SparePartsOrder()
            {
                EntityId = entity.EntityId.ToType<ISparePartsOrder>(),
                AssigmentId = entity.AssigmentId,
                ShipPartsTo = ShipToTranslations.ToBusinessEntity(entity.ShipPartsTo),
                ShippingMethod = ShippingMethodTranslations.ToBusinessEntity(entity.ShippingMethod),
                AttentionTo = entity.AttentionTo,
                CreatedDate = entity.CreatedDate,
                CustomerLocationNumber = entity.CustomerLocationNumber,
                OrderStatus = SparePaartOrderStatusTranslations.ToBusinessEntity(entity.OrderStatus),
                CustomerName = entity.CustomerName,
                IsCancelled = entity.IsCancelled,
                IsMatched = entity.IsMatched,
                CustomerAddress = entity.CustomerAddress,
                CustomerCity = entity.CustomerCity,
                CustomerState = entity.CustomerState,
                CustomerPostalCode = entity.CustomerPostalCode,
                CustomerCountry = entity.CustomerCountry,
            };
            // If SpareParts is null the new object's list is left as constructed; otherwise it is
            // rebuilt element by element into a new List.
            if (entity.SpareParts != null)
                result.SpareParts = entity.SpareParts.Select(x => SparePartOrderDetailTranslation.ToBusinessEntity(x)).ToList();

            return result;
        }

        public static Data.Contracts.Entities.ISparePartsOrder ToDataEntity(this ISparePartsOrder entity)
        {
            if (entity == null) return null;

            Data.Contracts.Entities.ISparePartsOrder entry = Container.Current.Resolve<Data.Contracts.Entities.ISparePartsOrder>();

            entry.EntityId.Id = entity.EntityId.Id;
            entry.AssigmentId = entity.AssigmentId;
            // These nested calls are extension methods that return null for null input, so an
            // order without ship-to, shipping method or status gets nulls instead of an exception.
            entry.ShipPartsTo = entity.ShipPartsTo.ToDataEntity();
            entry.ShippingMethod = entity.ShippingMethod.ToDataEntity();
            entry.AttentionTo = entity.AttentionTo;
            entry.CreatedDate = entity.CreatedDate;
            entry.CustomerLocationNumber = entity.CustomerLocationNumber;
            entry.OrderStatus = entity.OrderStatus.ToDataEntity();
            entry.CustomerName = entity.CustomerName;
            entry.IsCancelled = entity.IsCancelled;
            entry.IsMatched = entity.IsMatched;
            entry.CustomerAddress = entity.CustomerAddress;
            entry.CustomerCity = entity.CustomerCity;
            entry.CustomerState = entity.CustomerState;
            entry.CustomerPostalCode = entity.CustomerPostalCode;
            entry.CustomerCountry = entity.CustomerCountry;

            // Example: order O has line L whose Order is O. L adds O to the set and translates O
            // again into O2. O2 reaches L, finds O in the set and leaves Order unset. L's entry
            // gets O2, and O is removed from the set.
            if (entity.SpareParts != null)
                entry.SpareParts = entity.SpareParts.Select(x => SparePartOrderDetailTranslation.ToDataEntity(x)).ToList();

            return entry;
        }
    }
}
