/*
 * Maps shipping methods between the data interface and the business entity, carrying the
 * identifier, code and description both ways. Both methods return null for null input, which lets
 * the spare parts order translation pass an unset shipping method straight through.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    public static class ShippingMethodTranslations
    {
        public static IShippingMethod ToBusinessEntity(this Data.Contracts.Entities.IShippingMethod entity)
        {
            if (null == entity) return null;

            return new ShippingMethod()
            {
                EntityId = entity.EntityId.ToType<IShippingMethod>(),
                Code = entity.Code,
                Description = entity.Description,
            };
        }

        public static Data.Contracts.Entities.IShippingMethod ToDataEntity(this IShippingMethod entity)
        {
            if (entity == null) return null;

            // The data instance comes from the container, not from new, so the registered
            // implementation decides its concrete type.
            Data.Contracts.Entities.IShippingMethod entry = Container.Current.Resolve<Data.Contracts.Entities.IShippingMethod>();

            entry.EntityId.Id = entity.EntityId.Id;
            entry.Code = entity.Code;
            entry.Description = entity.Description;
            

            return entry;
        }
    }
}
