/*
 * Converts temperature step records between the data contract and the business entity, carrying
 * the target temperature, time interval, order, tolerances and unit of measure. The parent
 * Configuration is translated in full when reading. When writing, it is translated either in full
 * or as an id-only shell, according to loadAll.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    #region Namespace Imports

    #region System
    #endregion

    #region VALTEMEX.Core
    using VALTEMEX.Core;
    #endregion

    #region VALTEMEX.Client.BELDAVIK.Business
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Entities;
    #endregion
    #region VALTEMEX.Client.BELDAVIK.Data
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    #endregion

    #endregion

    internal static class TemperatureTranslations
    {
        /// <summary>
        /// Null gives null. Configuration and UnitOfMeasure each go through their own
        /// ToBusinessEntity.
        /// </summary>
        public static VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ITemperature ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ITemperature entity)
        {
            if (entity == null)
                return null;

            return new Temperature()
                       {
                           EntityId =
                               entity.EntityId
                               .ToType<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ITemperature>(),
                           Configuration = entity.Configuration.ToBusinessEntity(),
                           ToleranceAbove = entity.ToleranceAbove,
                           ToleranceBelow = entity.ToleranceBelow,
                           TargetTemp = entity.TargetTemp,
                           TimeInterval = entity.TimeInterval,
                           Order = entity.Order,
                           UnitOfMeasure = entity.UnitOfMeasure.ToBusinessEntity()
            };
        }

        public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ITemperature ToDataEntity(this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ITemperature entity, bool loadAll)
        {
            if (entity == null)
                return null;

            var data = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ITemperature>();
            data.EntityId.Id = entity.EntityId.Id;
            // True passes loadAll on to the configuration translation. False resolves an
            // IModelWeighingConfiguration that holds only the source configuration id, which must
            // then be non-null.
            if (loadAll)
            {
                data.Configuration = entity.Configuration.ToDataEntity(true);
            }
            else
            {
                data.Configuration =
                    Container.Current.Resolve
                    <VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelWeighingConfiguration>();
                data.Configuration.EntityId.Id = entity.Configuration.EntityId.Id;
            }

            data.TargetTemp = entity.TargetTemp;
            data.TimeInterval = entity.TimeInterval;
            data.Order = entity.Order;
            data.ToleranceAbove = entity.ToleranceAbove;
            data.ToleranceBelow = entity.ToleranceBelow;
            // UnitOfMeasure is translated in full regardless of loadAll.
            data.UnitOfMeasure = entity.UnitOfMeasure.ToDataEntity();
            return data;
        }
    }
}
