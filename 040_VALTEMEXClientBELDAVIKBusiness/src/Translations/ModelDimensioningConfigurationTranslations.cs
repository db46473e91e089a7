/*
 * Builds a business model dimensioning configuration from its data-access entity; there is only a
 * read direction. The Model, UnitOfMeasure and DimensionerType references go through their own
 * translators, and the size and tolerance values are assigned directly. The conveyor speed unit is
 * filled in only when a maximum conveyor speed is present.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using IDataAccessModelDimensioningConfiguration = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelDimensioningConfiguration;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ModelDimensioningConfigurationTranslations
    {
        public static IModelDimensioningConfiguration ToBusinessEntity(this IDataAccessModelDimensioningConfiguration entity)
        {
            if(entity == null)
            {
                return null;
            }

            // Tolerance, MinObjectSize, MaxObjectSize and Readability are assigned directly, with
            // no Clone call such as the one the device dimensioning translation uses.
            var rtn = new ModelDimensioningConfiguration
            {
                EntityId = entity.EntityId.ToType<IModelDimensioningConfiguration>(),

                // properties
                Name = entity.Name,

                // references
                Model = entity.Model.ToBusinessEntity(),
                Tolerance = entity.Tolerance,
                MinObjectSize = entity.MinObjectSize,
                MaxObjectSize = entity.MaxObjectSize,
                Readability = entity.Readability,
                MaxConveyorSpeed = entity.MaxConveyorSpeed,
                UnitOfMeasure = entity.UnitOfMeasure.ToBusinessEntity(),
                DimensionerType = entity.DimensionerType.ToBusinessEntity(),
                ApprovalNumber = entity.ApprovalNumber
            };

            // MaxConveyorSpeed is nullable here. When it has no value, ConveyorSpeedUnitOfMeasure
            // is never assigned by this method and keeps whatever the new object starts with; for
            // example, a null speed leaves the unit untranslated even if the data entity has one.
            if(rtn.MaxConveyorSpeed.HasValue)
            {
                rtn.ConveyorSpeedUnitOfMeasure = entity.ConveyorSpeedUnitOfMeasure.ToBusinessEntity();
            }

            return rtn;
        }


    }
}
