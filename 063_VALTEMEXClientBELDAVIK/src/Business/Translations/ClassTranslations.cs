/*
 * Converts a class entity between its data-layer and business-layer forms, copying only the id and
 * the name; both directions return null for a null input, so optional references pass through
 * unchanged.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ClassTranslations
    {
        public static IClass ToBusinessEntity(this Data.Contracts.Entities.IClass entity)
        {
            if (entity == null)
                return null;

            Class data = new Class()
            {
                EntityId = entity.EntityId.ToType<IClass>(),
                Name = entity.Name,
            };

            return data;
        }

        public static Data.Contracts.Entities.IClass ToDataEntity(this IClass entity)
        {
            if (entity == null)
                return null;

            var data = Container.Current.Resolve<Data.Contracts.Entities.IClass>();

            // Writes into the EntityId object the resolved instance already holds, so that object
            // must be non-null.
            data.EntityId.Id = entity.EntityId.Id;
            data.Name = entity.Name;

            return data;
        }
    }
}
