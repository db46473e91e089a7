/*
 * Converts sensitivity settings between data and business forms, passing the weighing
 * configuration and the drift unit of measure through their own translations and copying reference
 * weight, drift, tolerance, weight class and SensMethode as they are.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class SensitivityTranslations
    {
        /// <summary>
        /// Returns null for a null source; a null drift unit stays null because the unit of measure
        /// translation returns null for null.
        /// </summary>
        public static ISensitivity ToBusinessEntity(this Data.Contracts.Entities.ISensitivity entity)
        {
            if (entity == null)
                return null;

            // SensMethode is nullable: the conditional in the initializer yields null when it has
            // no value and the value itself otherwise, so it acts as a direct copy.
            Sensitivity data = new Sensitivity()
            {
                EntityId = entity.EntityId.ToType<ISensitivity>(),
                Configuration = entity.Configuration.ToBusinessEntity(),
                ReferenceWeight = entity.ReferenceWeight,
                SensitivityDrift = entity.SensitivityDrift,
                Tolerance = entity.Tolerance,
                WeightClass = entity.WeightClass,
                SensitivityDriftUnitOfMeasure = entity.SensitivityDriftUnitOfMeasure.ToBusinessEntity(),
                SensMethode = entity.SensMethode.HasValue ? entity.SensMethode : null
            };

            return data;
        }

        public static Data.Contracts.Entities.ISensitivity ToDataEntity(this ISensitivity entity, bool loadAll)
        {
            if (entity == null)
                return null;

            var data = Container.Current.Resolve<Data.Contracts.Entities.ISensitivity>();

            data.EntityId.Id = entity.EntityId.Id;
            // loadAll true translates the configuration in full with loadAll true; false sends an
            // id-only configuration and requires Configuration to be non-null.
            if (loadAll)
                data.Configuration = entity.Configuration.ToDataEntity(true);
            else
            {
                data.Configuration = Container.Current.Resolve<Data.Contracts.Entities.IModelWeighingConfiguration>();
                data.Configuration.EntityId.Id = entity.Configuration.EntityId.Id;
            }
            data.ReferenceWeight = entity.ReferenceWeight;
            data.SensitivityDrift = entity.SensitivityDrift;
            data.Tolerance = entity.Tolerance;
            data.WeightClass = entity.WeightClass;
            data.SensitivityDriftUnitOfMeasure = entity.SensitivityDriftUnitOfMeasure.ToDataEntity();
            data.SensMethode = entity.SensMethode;

            return data;
        }
    }
}
