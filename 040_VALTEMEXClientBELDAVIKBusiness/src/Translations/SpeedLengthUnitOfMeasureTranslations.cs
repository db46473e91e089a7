/*
 * Converts speed and length units of measure between the data and business interfaces, copying the
 * id and the UnitOfMeasure value; a null input returns null.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    using VALTEMEX.Core;

    public static class SpeedLengthUnitOfMeasureTranslations
    {
        public static Contracts.Entities.ISpeedLengthUnitOfMeasure ToBusinessEntity(this Data.Contracts.Entities.ISpeedLengthUnitOfMeasure entity)
        {
            if (entity == null) return null;
            return new Entities.SpeedLengthUnitOfMeasure()
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.ISpeedLengthUnitOfMeasure>(),
                UnitOfMeasure = entity.UnitOfMeasure
            };
        }

        public static Data.Contracts.Entities.ISpeedLengthUnitOfMeasure ToDataEntity(this Contracts.Entities.ISpeedLengthUnitOfMeasure entity)
        {
            if (entity == null) return null;
            // The container provides the data instance, and its EntityId must already exist, since
            // only the Id inside it is written.
            var result = Container.Current.Resolve<Data.Contracts.Entities.ISpeedLengthUnitOfMeasure>();
            result.EntityId.Id = entity.EntityId.Id;
            result.UnitOfMeasure = entity.UnitOfMeasure;
            return result;
        }
    }
}
