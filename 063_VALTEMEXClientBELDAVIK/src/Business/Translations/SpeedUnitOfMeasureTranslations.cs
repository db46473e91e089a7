/*
 * Translates speed units of measure, a key and a name, between the data-layer interface and the
 * business class, returning null for null in both directions. The data side refers to
 * Core.Container by its namespace-qualified name, as this file does not import VALTEMEX.Core.
 */
using DataEntities = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;


namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class SpeedUnitOfMeasureTranslations
    {
        #region To Business Methods
        public static ISpeedUnitOfMeasure ToBusinessEntity(this DataEntities.ISpeedUnitOfMeasure entity)
        {
            if (entity == null)
                return null;

            return new SpeedUnitOfMeasure()
            {
                EntityId = entity.EntityId.ToType<ISpeedUnitOfMeasure>(),
                Name = entity.Name,
            };

            
        }
        #endregion

        #region To Data Methods
        public static DataEntities.ISpeedUnitOfMeasure ToDataEntity(this ISpeedUnitOfMeasure entity)
        {
            if (entity == null)
                return null;

            // The key and name are the only values set, so any other state on the resolved object
            // stays as the container produced it.
            var returnEntity = Core.Container.Current.Resolve<DataEntities.ISpeedUnitOfMeasure>();
            returnEntity.EntityId.Id = entity.EntityId.Id;
            returnEntity.Name = entity.Name;
            return returnEntity;
        }
        #endregion
    }
}
