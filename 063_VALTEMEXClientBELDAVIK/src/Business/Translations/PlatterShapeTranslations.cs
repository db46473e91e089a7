/*
 * Converts a platter shape between data and business forms, copying only its id and name, and
 * returns null for a null input in either direction; the eccentricity translations use it for
 * their platter shape reference.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class PlatterShapeTranslations
    {
        public static IPlatterShape ToBusinessEntity(this Data.Contracts.Entities.IPlatterShape entity)
        {
            if (entity == null)
                return null;

            PlatterShape data = new PlatterShape()
            {
                EntityId = entity.EntityId.ToType<IPlatterShape>(),
                Name = entity.Name
            };

            return data;
        }

        public static Data.Contracts.Entities.IPlatterShape ToDataEntity(this IPlatterShape entity)
        {
            if (entity == null)
                return null;

            // The data instance is resolved from the container, and its existing EntityId is
            // filled in place.
            var data = Container.Current.Resolve<Data.Contracts.Entities.IPlatterShape>();

            data.EntityId.Id = entity.EntityId.Id;
            data.Name = entity.Name;

            return data;
        }
    }
}
