/*
 * Converts a unit of measure between data and business forms, copying only the id and name; the
 * model weighing configuration and sensitivity translations rely on it returning null for a null
 * input.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class UnitOfMeasureTranslations
    {
        public static IUnitOfMeasure ToBusinessEntity(this Data.Contracts.Entities.IUnitOfMeasure entity)
        {
            if (entity == null)
                return null;

            UnitOfMeasure data = new UnitOfMeasure()
            {
                EntityId = entity.EntityId.ToType<IUnitOfMeasure>(),
                Name = entity.Name,
            };

            return data;
        }

        public static Data.Contracts.Entities.IUnitOfMeasure ToDataEntity(this IUnitOfMeasure entity)
        {
            if (entity == null)
                return null;

            // Resolved from the container, with the id written into the EntityId object the
            // instance already holds.
            var data = Container.Current.Resolve<Data.Contracts.Entities.IUnitOfMeasure>();

            data.EntityId.Id = entity.EntityId.Id;
            data.Name = entity.Name;

            return data;
        }
    }
}
