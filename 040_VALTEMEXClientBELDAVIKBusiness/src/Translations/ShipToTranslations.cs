/*
 * Maps ship-to types between data and business forms, copying the identifier, code and
 * description. The business side is built with new, while the data side is resolved from the
 * container so that registration picks its concrete type; null maps to null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    public static class ShipToTranslations
    {
        public static IShipToType ToBusinessEntity(this Data.Contracts.Entities.IShipToType entity)
        {
            if (null == entity) return null;

            return new ShipToType()
            {
                EntityId = entity.EntityId.ToType<IShipToType>(),
                Code = entity.Code,
                Description = entity.Description,
            };
        }

        public static Data.Contracts.Entities.IShipToType ToDataEntity(this IShipToType entity)
        {
            if (entity == null) return null;

            Data.Contracts.Entities.IShipToType entry = Container.Current.Resolve<Data.Contracts.Entities.IShipToType>();

            // Copies the Id into the resolved instance's existing EntityId object.
            entry.EntityId.Id = entity.EntityId.Id;
            entry.Code = entity.Code;
            entry.Description = entity.Description;

            return entry;
        }
    }
}
