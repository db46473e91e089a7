/*
 * Converts a sensitivity drift unit of measure between its data and business forms, copying only
 * the id and Name; null stays null.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    using VALTEMEX.Core;

    internal static class SensitivityDriftUnitOfMeasureTranslations
    {
        public static Contracts.Entities.ISensitivityDriftUnitOfMeasure ToBusinessEntity(this Data.Contracts.Entities.ISensitivityDriftUnitOfMeasure entity)
        {
            if (entity == null) return null;
            return new Entities.SensitivityDriftUnitOfMeasure()
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.ISensitivityDriftUnitOfMeasure>(),
                Name = entity.Name
            };
        }

        public static Data.Contracts.Entities.ISensitivityDriftUnitOfMeasure ToDataEntity(this Contracts.Entities.ISensitivityDriftUnitOfMeasure entity)
        {
            if (entity == null) return null;
            // Container resolution supplies the data instance, and its EntityId must exist
            // beforehand because only the Id inside it is set here.
            var result = Container.Current.Resolve<Data.Contracts.Entities.ISensitivityDriftUnitOfMeasure>();
            result.EntityId.Id = entity.EntityId.Id;
            result.Name = entity.Name;
            return result;
        }
    }
}
