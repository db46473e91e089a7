/*
 * Maps speed-time units of measure between the data interface and the business entity, carrying
 * only the identifier and the unit value. The business instance is created with new and the data
 * instance is resolved from the container. Null input returns null in each direction.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    public static class SpeedTimeUnitOfMeasureTranslations
    {
        public static ISpeedTimeUnitOfMeasure ToBusinessEntity(this Data.Contracts.Entities.ISpeedTimeUnitOfMeasure entity)
        {
            if (null == entity) return null;

            return new SpeedTimeUnitOfMeasure()
            {
                EntityId = entity.EntityId.ToType<ISpeedTimeUnitOfMeasure>(),
                UnitOfMeasure = entity.UnitOfMeasure,
            };
        }

        public static Data.Contracts.Entities.ISpeedTimeUnitOfMeasure ToDataEntity(this ISpeedTimeUnitOfMeasure entity)
        {
            if (entity == null) return null;

            Data.Contracts.Entities.ISpeedTimeUnitOfMeasure entry = Container.Current.Resolve<Data.Contracts.Entities.ISpeedTimeUnitOfMeasure>();

            // Only the Id is set on the EntityId object of the resolved instance.
            entry.EntityId.Id = entity.EntityId.Id;

            entry.UnitOfMeasure = entity.UnitOfMeasure;

            return entry;
        }
    }
}
