/*
 * Translates a ship-to type, a code-and-description lookup, between data and business forms. Null
 * maps to null both ways, and the id crosses over through EntityId.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using IDataElements = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    public static class ShipToTranslations
    {
        public static IShipToType ToBusinessEntity(this IDataElements.IShipToType entity)
        {
            if (entity == null) return null;

            return new ShipToType()
            {
                EntityId = entity.EntityId.ToType<IShipToType>(),
                Code = entity.Code,
                Description = entity.Description
            };
        }

        public static IDataElements.IShipToType ToDataEntity(this IShipToType entity)
        {
            if (entity == null) return null;

            // Resolved from the container rather than constructed. Its EntityId receives the
            // business Id, so that EntityId must exist on the resolved instance.
            var newEntity = Container.Current.Resolve<IDataElements.IShipToType>();

            newEntity.EntityId.Id = entity.EntityId.Id;
            newEntity.Code = entity.Code;
            newEntity.Description = entity.Description;

            return newEntity;
        }
    }
}
