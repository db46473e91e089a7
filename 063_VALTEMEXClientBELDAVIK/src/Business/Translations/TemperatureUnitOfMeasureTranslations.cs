/*
 * Translates temperature units of measure, a key and a name, between the data-layer interface and
 * the business class, and both directions return null for null. The data side names Core.Container
 * by its namespace-qualified name because this file does not import VALTEMEX.Core.
 */
using DataEntities = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;


namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class TemperatureUnitOfMeasureTranslations
    {
        #region To Business Methods
        public static ITemperatureUnitOfMeasure ToBusinessEntity(this DataEntities.ITemperatureUnitOfMeasure entity)
        {
            if (entity == null)
                return null;

            return new TemperatureUnitOfMeasure()
            {
                EntityId = entity.EntityId.ToType<ITemperatureUnitOfMeasure>(),
                Name = entity.Name,
            };

            
        }
        #endregion

        #region To Data Methods
        public static DataEntities.ITemperatureUnitOfMeasure ToDataEntity(this ITemperatureUnitOfMeasure entity)
        {
            if (entity == null)
                return null;

            // Only the key and name are set on the resolved object.
            var returnEntity = Core.Container.Current.Resolve<DataEntities.ITemperatureUnitOfMeasure>();
            returnEntity.EntityId.Id = entity.EntityId.Id;
            returnEntity.Name = entity.Name;
            return returnEntity;
        }
        #endregion
    }
}
