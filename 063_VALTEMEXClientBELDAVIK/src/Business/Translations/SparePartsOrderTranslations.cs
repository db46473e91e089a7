/*
 * Translates a spare parts order between data and business forms. ShipPartsTo, ShippingMethod and
 * OrderStatus go through their own nested translations. The customer name and address fields and
 * the IsCancelled and IsMatched flags are copied as they stand. The SpareParts list is translated
 * element by element when it is not null. ToBusinessEntity builds a new SparePartsOrder, while
 * ToDataEntity fills an instance resolved from Container.Current; keep the two field lists in
 * step, since a field present in only one is dropped on a round trip.
 */
using System.Linq;

using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using IDataElements = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class SparePartsOrderTranslations
    {
        public static ISparePartsOrder ToBusinessEntity(this IDataElements.ISparePartsOrder entity)
        {
            if (entity == null) return null;

            var newEntity = new SparePartsOrder() 
            {
                EntityId = entity.EntityId.ToType<ISparePartsOrder>(),
                AssigmentId = entity.AssigmentId,
                ShipPartsTo = entity.ShipPartsTo.ToBusinessEntity(),
                ShippingMethod = entity.ShippingMethod.ToBusinessEntity(),
                AttentionTo = entity.AttentionTo,
                CreatedDate = entity.CreatedDate,
              
                CustomerLocationNumber = entity.CustomerLocationNumber,
                OrderStatus = entity.OrderStatus.ToBusinessEntity(),
                CustomerName = entity.CustomerName,
                IsCancelled = entity.IsCancelled,
                IsMatched = entity.IsMatched,
                CustomerAddress = entity.CustomerAddress,
                CustomerCity = entity.CustomerCity,
                CustomerState = entity.CustomerState,
                CustomerPostalCode = entity.CustomerPostalCode,
                CustomerCountry = entity.CustomerCountry
            };

            // Guards Select, which throws on a null source. When the data list is null, the
            // business SpareParts keeps the value the new SparePartsOrder starts with.
            if (entity.SpareParts != null)
            {
                newEntity.SpareParts = entity.SpareParts.Select(x => x.ToBusinessEntity()).ToList();
            }

            return newEntity;
        }

        public static IDataElements.ISparePartsOrder ToDataEntity(this ISparePartsOrder entity)
        {
            if (entity == null) return null;

            // Resolved from the container, so EntityId must already be present for its Id to be
            // set.
            var newEntity = Container.Current.Resolve<IDataElements.ISparePartsOrder>();

            newEntity.EntityId.Id = entity.EntityId.Id;
            newEntity.AssigmentId = entity.AssigmentId;
            // The ship-to, shipping method and, below, the order status are each converted through
            // their own ToDataEntity, mirroring the read path.
            newEntity.ShipPartsTo = entity.ShipPartsTo.ToDataEntity();
            newEntity.ShippingMethod = entity.ShippingMethod.ToDataEntity();
            newEntity.AttentionTo = entity.AttentionTo;
            newEntity.CreatedDate = entity.CreatedDate;
         
            newEntity.CustomerLocationNumber = entity.CustomerLocationNumber;
            newEntity.OrderStatus = entity.OrderStatus.ToDataEntity();
            newEntity.CustomerName = entity.CustomerName;
            newEntity.IsCancelled = entity.IsCancelled;
            newEntity.IsMatched = entity.IsMatched;
            newEntity.CustomerAddress = entity.CustomerAddress;
            newEntity.CustomerCity = entity.CustomerCity;
            newEntity.CustomerState = entity.CustomerState;
            newEntity.CustomerPostalCode = entity.CustomerPostalCode;
            newEntity.CustomerCountry = entity.CustomerCountry;
            // Same null guard on the way out; a null business list leaves the resolved instance's
            // list untouched.
            if (entity.SpareParts != null)
            {
                newEntity.SpareParts = entity.SpareParts.Select(x => x.ToDataEntity()).ToList();
            }

            return newEntity;
        }
    }
}
