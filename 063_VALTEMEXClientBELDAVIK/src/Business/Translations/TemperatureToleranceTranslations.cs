/*
 * Translates temperature tolerances between the data-layer interface and the business class. A
 * tolerance belongs to a model weighing configuration and holds the above and below tolerances,
 * moisture readability with its range and temperature, and a unit of measure. It also holds the
 * MoisturecSmartCal fields for test points 70, 100, 130 and 160, each with a plus and minus
 * tolerance. ToBusinessEntity converts Configuration and UnitOfMeasure through their own
 * extensions and copies the numbers. ToDataEntity copies them onto an object from
 * Container.Current, and its loadAll flag affects only Configuration.
 */
using VALTEMEX.Core;
using DataEntities = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;


namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class TemperatureToleranceTranslations
    {
        #region To Business Methods
        /// <summary>
        /// Returns null for a null input. Configuration and UnitOfMeasure are converted by their
        /// own extensions, and every other field is copied by name.
        /// </summary>
        public static ITemperatureTolerance ToBusinessEntity(this DataEntities.ITemperatureTolerance entity)
        {
            if (entity == null)
                return null;

            return new TemperatureTolerance()
            {
                EntityId = entity.EntityId.ToType<ITemperatureTolerance>(),
                Configuration = entity.Configuration.ToBusinessEntity(),
                ToleranceAbove = entity.ToleranceAbove,
                ToleranceBelow = entity.ToleranceBelow,
                MoistureReadability = entity.MoistureReadability,
                ReadabilityRangeFrom = entity.ReadabilityRangeFrom,
                ReadabilityRangeTo = entity.ReadabilityRangeTo,
                ReadabilityTemperature = entity.ReadabilityTemperature,
                UnitOfMeasure = entity.UnitOfMeasure.ToBusinessEntity(),
                MoisturecSmartCalReadabilityValue = entity.MoisturecSmartCalReadabilityValue,
                MoisturecSmartCalTestTempValue = entity.MoisturecSmartCalTestTempValue,
                MoisturecSmartCalTestTimeValue = entity.MoisturecSmartCalTestTimeValue,
                MoisturecSmartCalTest70Value = entity.MoisturecSmartCalTest70Value,
                MoisturecSmartCalTest70TolValuePlus = entity.MoisturecSmartCalTest70TolValuePlus,
                MoisturecSmartCalTest70TolValueMinus = entity.MoisturecSmartCalTest70TolValueMinus,
                MoisturecSmartCalTest100Value = entity.MoisturecSmartCalTest100Value,
                MoisturecSmartCalTest100TolValuePlus = entity.MoisturecSmartCalTest100TolValuePlus,
                MoisturecSmartCalTest100TolValueMinus = entity.MoisturecSmartCalTest100TolValueMinus,
                MoisturecSmartCalTest130Value = entity.MoisturecSmartCalTest130Value,
                MoisturecSmartCalTest130TolValuePlus = entity.MoisturecSmartCalTest130TolValuePlus,
                MoisturecSmartCalTest130TolValueMinus = entity.MoisturecSmartCalTest130TolValueMinus,
                MoisturecSmartCalTest160Value = entity.MoisturecSmartCalTest160Value,
                MoisturecSmartCalTest160TolValuePlus = entity.MoisturecSmartCalTest160TolValuePlus,
                MoisturecSmartCalTest160TolValueMinus = entity.MoisturecSmartCalTest160TolValueMinus


            };
        }
        #endregion

        #region To Data Methods
        /// <summary>
        /// Configuration is the only reference governed by loadAll. True converts it in full by
        /// calling its translation with true; false replaces it with a key-only model weighing
        /// configuration stub.
        /// </summary>
        public static DataEntities.ITemperatureTolerance ToDataEntity(this ITemperatureTolerance entity, bool loadAll)
        {
            if (entity == null)
                return null;

            var returnEntity = Container.Current.Resolve<DataEntities.ITemperatureTolerance>();
            returnEntity.EntityId.Id = entity.EntityId.Id;
            // The key is set before the branch, so both loadAll paths produce an entity with the
            // same Id.
            if (loadAll)
            {
                returnEntity.Configuration = entity.Configuration.ToDataEntity(true);
            }
            else
            {
                // The stub is resolved from the container and given only the key, so Configuration
                // must be non-null here, or reading its EntityId.Id throws.
                returnEntity.Configuration = Core.Container.Current.Resolve<DataEntities.IModelWeighingConfiguration>();
                returnEntity.Configuration.EntityId.Id = entity.Configuration.EntityId.Id;
            }
            returnEntity.ToleranceAbove = entity.ToleranceAbove;
            returnEntity.ToleranceBelow = entity.ToleranceBelow;
            returnEntity.MoistureReadability = entity.MoistureReadability;
            returnEntity.ReadabilityRangeFrom = entity.ReadabilityRangeFrom;
            returnEntity.ReadabilityRangeTo = entity.ReadabilityRangeTo;
            returnEntity.ReadabilityTemperature = entity.ReadabilityTemperature;
            // UnitOfMeasure is converted in full whatever loadAll is, unlike Configuration.
            returnEntity.UnitOfMeasure = entity.UnitOfMeasure.ToDataEntity();
            // The readability, test temperature and test time values are copied first, apart from
            // the four test points.
            returnEntity.MoisturecSmartCalReadabilityValue = entity.MoisturecSmartCalReadabilityValue;
            returnEntity.MoisturecSmartCalTestTempValue = entity.MoisturecSmartCalTestTempValue;
            returnEntity.MoisturecSmartCalTestTimeValue = entity.MoisturecSmartCalTestTimeValue;
            // Each test point (70, 100, 130, 160) has three fields, a value and its plus and minus
            // tolerances, all copied as they are with no range or sign check.
            returnEntity.MoisturecSmartCalTest70Value = entity.MoisturecSmartCalTest70Value;
            returnEntity.MoisturecSmartCalTest70TolValuePlus = entity.MoisturecSmartCalTest70TolValuePlus;
            returnEntity.MoisturecSmartCalTest70TolValueMinus = entity.MoisturecSmartCalTest70TolValueMinus;
            returnEntity.MoisturecSmartCalTest100Value = entity.MoisturecSmartCalTest100Value;
            returnEntity.MoisturecSmartCalTest100TolValuePlus = entity.MoisturecSmartCalTest100TolValuePlus;
            returnEntity.MoisturecSmartCalTest100TolValueMinus = entity.MoisturecSmartCalTest100TolValueMinus;
            returnEntity.MoisturecSmartCalTest130Value = entity.MoisturecSmartCalTest130Value;
            returnEntity.MoisturecSmartCalTest130TolValuePlus = entity.MoisturecSmartCalTest130TolValuePlus;
            returnEntity.MoisturecSmartCalTest130TolValueMinus = entity.MoisturecSmartCalTest130TolValueMinus;
            returnEntity.MoisturecSmartCalTest160Value = entity.MoisturecSmartCalTest160Value;
            returnEntity.MoisturecSmartCalTest160TolValuePlus = entity.MoisturecSmartCalTest160TolValuePlus;
            returnEntity.MoisturecSmartCalTest160TolValueMinus = entity.MoisturecSmartCalTest160TolValueMinus;

            return returnEntity;
        }
        #endregion
    }
}
