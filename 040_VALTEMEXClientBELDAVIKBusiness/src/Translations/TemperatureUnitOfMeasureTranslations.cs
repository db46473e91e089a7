/*
 * Converts temperature units of measure between the data contract and the business entity by
 * copying the id and the name. Null stays null in each direction.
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

    internal static class TemperatureUnitOfMeasureTranslations
    {
        public static VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ITemperatureUnitOfMeasure ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ITemperatureUnitOfMeasure entity)
        {
            if (entity == null)
                return null;

            // The id is produced through ToType with the business interface as its type argument,
            // while the name is copied as is.
            return new TemperatureUnitOfMeasure()
                       {
                           EntityId = entity.EntityId.ToType<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ITemperatureUnitOfMeasure>(),
                           Name = entity.Name,
                       };
        }

        public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ITemperatureUnitOfMeasure ToDataEntity(this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ITemperatureUnitOfMeasure entity)
        {
            if (entity == null)
                return null;

            // The data instance is resolved from the container, so this class relies only on the
            // data contract. The id is written into the instance's existing EntityId.
            var data = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ITemperatureUnitOfMeasure>();
            data.EntityId.Id = entity.EntityId.Id;
            data.Name = entity.Name;
            return data;
        }
    }
}
