/*
 * Translates a shipping method lookup between its data and business forms, copying only the id,
 * Code and Description. Each direction returns null for null input.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using IDataElements = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    public static class ShippingMethodTranslations
    {
        public static IShippingMethod ToBusinessEntity(this IDataElements.IShippingMethod entity)
        {
            if (entity == null) return null;

            return new ShippingMethod()
            {
                EntityId = entity.EntityId.ToType<IShippingMethod>(),
                Code = entity.Code,
                Description = entity.Description
            };

        }

        public static IDataElements.IShippingMethod ToDataEntity(this IShippingMethod entity)
        {
            if (entity == null) return null;

            // The data instance comes from Container.Current. Writing into its EntityId.Id assumes
            // the resolved object already has an EntityId.
            var newEntity = Container.Current.Resolve<IDataElements.IShippingMethod>();

            newEntity.EntityId.Id = entity.EntityId.Id;
            newEntity.Code = entity.Code;
            newEntity.Description = entity.Description;

            return newEntity;
        }
    }
}
