/*
 * Translates temperature tolerance settings between the data contract and the business entity.
 * Each direction copies the tolerance and readability values and the long run of MoisturecSmartCal
 * settings one to one, and translates UnitOfMeasure in full. The parent Configuration is
 * translated in full on the way in. On the way out, loadAll picks between a full translation,
 * which itself runs with loadAll true, and a shell that holds only the configuration id.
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

    internal static class TemperatureToleranceTranslations
    {
        /// <summary>
        /// Null in gives null out. The MoisturecSmartCal settings come in groups for 70, 100, 130
        /// and 160, each made of a Value, a TolValuePlus and a TolValueMinus field. Each field is
        /// copied to its same-named counterpart.
        /// </summary>
        public static VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ITemperatureTolerance ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ITemperatureTolerance entity)
        {
            if (entity == null)
                return null;

            return new TemperatureTolerance()
                       {
                           EntityId =
                               entity.EntityId
                               .ToType<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ITemperatureTolerance>(),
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

        public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ITemperatureTolerance ToDataEntity(this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ITemperatureTolerance entity, bool loadAll)
        {
            if (entity == null)
                return null;

            // The data object comes from the container, and the id is written into its existing
            // EntityId first.
            var data = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ITemperatureTolerance>();
            data.EntityId.Id = entity.EntityId.Id;
            // Full mode passes true on to the configuration's own ToDataEntity, so that call also
            // runs in its full mode.
            if (loadAll)
            {
                data.Configuration = entity.Configuration.ToDataEntity(true);
            }
            else
            {
                // Id-only mode resolves a bare IModelWeighingConfiguration and sets only its id,
                // which requires the source Configuration to be non-null.
                data.Configuration = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelWeighingConfiguration>();
                data.Configuration.EntityId.Id = entity.Configuration.EntityId.Id;
            }
            data.ToleranceAbove = entity.ToleranceAbove;
            data.ToleranceBelow = entity.ToleranceBelow;
            data.MoistureReadability = entity.MoistureReadability;
            data.ReadabilityRangeFrom = entity.ReadabilityRangeFrom;
            data.ReadabilityRangeTo = entity.ReadabilityRangeTo;
            data.ReadabilityTemperature = entity.ReadabilityTemperature;
            // UnitOfMeasure is translated by the parameterless overload whatever loadAll is, so it
            // is never reduced to an id shell here.
            data.UnitOfMeasure = entity.UnitOfMeasure.ToDataEntity();
            // Each MoisturecSmartCal field is copied straight across. A field added to the
            // entities must be added both here and in ToBusinessEntity, or it is lost in one
            // direction.
            data.MoisturecSmartCalReadabilityValue = entity.MoisturecSmartCalReadabilityValue;
            data.MoisturecSmartCalTestTempValue = entity.MoisturecSmartCalTestTempValue;
            data.MoisturecSmartCalTestTimeValue = entity.MoisturecSmartCalTestTimeValue;
            data.MoisturecSmartCalTest70Value = entity.MoisturecSmartCalTest70Value;
            data.MoisturecSmartCalTest70TolValuePlus = entity.MoisturecSmartCalTest70TolValuePlus;
            data.MoisturecSmartCalTest70TolValueMinus = entity.MoisturecSmartCalTest70TolValueMinus;
            data.MoisturecSmartCalTest100Value = entity.MoisturecSmartCalTest100Value;
            data.MoisturecSmartCalTest100TolValuePlus = entity.MoisturecSmartCalTest100TolValuePlus;
            data.MoisturecSmartCalTest100TolValueMinus = entity.MoisturecSmartCalTest100TolValueMinus;
            data.MoisturecSmartCalTest130Value = entity.MoisturecSmartCalTest130Value;
            data.MoisturecSmartCalTest130TolValuePlus = entity.MoisturecSmartCalTest130TolValuePlus;
            data.MoisturecSmartCalTest130TolValueMinus = entity.MoisturecSmartCalTest130TolValueMinus;
            data.MoisturecSmartCalTest160Value = entity.MoisturecSmartCalTest160Value;
            data.MoisturecSmartCalTest160TolValuePlus = entity.MoisturecSmartCalTest160TolValuePlus;
            data.MoisturecSmartCalTest160TolValueMinus = entity.MoisturecSmartCalTest160TolValueMinus;
            return data;
        }
    }
}
