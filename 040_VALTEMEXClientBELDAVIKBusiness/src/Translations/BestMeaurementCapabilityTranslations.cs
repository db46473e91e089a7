/*
 * Converts best measurement capability records between data and business forms. ServiceProvider,
 * Coefficient and Maximum are carried unchanged, and the nested WeightClass goes through its own
 * ToBusinessEntity/ToDataEntity pair. A null record returns null in both directions.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class BestMeaurementCapabilityTranslations
    {
        public static IBestMeasurementCapability ToBusinessEntity(this Data.Contracts.Entities.IBestMeasurementCapability entity)
        {
            if (entity == null)
                return null;

            return new BestMeasurementCapability()
            {
                EntityId = entity.EntityId.ToType<IBestMeasurementCapability>(),
                ServiceProvider = entity.ServiceProvider,
                WeightClass = entity.WeightClass.ToBusinessEntity(),
                Coefficient = entity.Coefficient,
                Maximum = entity.Maximum
            };
        }

        public static Data.Contracts.Entities.IBestMeasurementCapability ToDataEntity(this IBestMeasurementCapability entity)
        {
            if (entity == null) return null;
            // The resolved data object must already hold an EntityId, because only its Id is set
            // below.
            Data.Contracts.Entities.IBestMeasurementCapability result = Container.Current.Resolve<Data.Contracts.Entities.IBestMeasurementCapability>();
            result.ServiceProvider = entity.ServiceProvider;
            result.EntityId.Id = entity.EntityId.Id;
            // WeightClass is translated to its data-layer form instead of being assigned, so the
            // property receives a data-layer object as its type requires.
            result.WeightClass = entity.WeightClass.ToDataEntity();
            result.Coefficient = entity.Coefficient;
            result.Maximum = entity.Maximum;
            return result;
        }
    }
}
