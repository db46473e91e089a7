/*
 * Translates temperature steps between the data-layer interface and the business class. Each step
 * has a target temperature, a time interval, an order and above and below tolerances, and is tied
 * to a model weighing configuration and a unit of measure. ToBusinessEntity converts the two
 * related objects through their extensions. ToDataEntity copies onto an object from
 * Container.Current, with loadAll deciding only whether Configuration is converted in full or
 * reduced to a key-only stub.
 */
using VALTEMEX.Core;
using DataEntities = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;


namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class TemperatureTranslations
    {
        #region To Business Methods
        public static ITemperature ToBusinessEntity(this DataEntities.ITemperature entity)
        {
            if (entity == null)
                return null;

            return new Temperature()
            {
                EntityId = entity.EntityId.ToType<ITemperature>(),
                Configuration = entity.Configuration.ToBusinessEntity(),
                ToleranceAbove = entity.ToleranceAbove,
                ToleranceBelow = entity.ToleranceBelow,
                TargetTemp = entity.TargetTemp,
                TimeInterval = entity.TimeInterval,
                Order = entity.Order,
                UnitOfMeasure = entity.UnitOfMeasure.ToBusinessEntity()

            };
        }
        #endregion

        #region To Data Methods
        public static DataEntities.ITemperature ToDataEntity(this ITemperature entity,bool loadAll)
        {
            if (entity == null)
                return null;

            var returnEntity = Container.Current.Resolve<DataEntities.ITemperature>();
            returnEntity.EntityId.Id = entity.EntityId.Id;
            // With loadAll false, Configuration must be non-null, since its EntityId.Id is read
            // for the stub.
            if (loadAll)
            {
                returnEntity.Configuration = entity.Configuration.ToDataEntity(true);
            }
            else
            {
                returnEntity.Configuration = Core.Container.Current.Resolve<DataEntities.IModelWeighingConfiguration>();
                returnEntity.Configuration.EntityId.Id = entity.Configuration.EntityId.Id;
            }
            returnEntity.TargetTemp = entity.TargetTemp;
            returnEntity.TimeInterval = entity.TimeInterval;
            // Order is copied as given; nothing here sorts or renumbers the steps.
            returnEntity.Order = entity.Order;
            returnEntity.ToleranceAbove = entity.ToleranceAbove;
            returnEntity.ToleranceBelow = entity.ToleranceBelow;
            // UnitOfMeasure is always converted in full, whatever loadAll is.
            returnEntity.UnitOfMeasure = entity.UnitOfMeasure.ToDataEntity();
            return returnEntity;
        }
        #endregion
    }
}
