/*
 * Converts speed units of measure between the data contract and the business entity by copying
 * only the id and the name. A null input gives null in each direction.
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

    internal static class SpeedUnitOfMeasureTranslations
    {
        /// <summary>
        /// The id is produced by ToType with the business interface as its type argument rather
        /// than being reused directly. The name is copied as is.
        /// </summary>
        public static VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISpeedUnitOfMeasure ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ISpeedUnitOfMeasure entity)
        {
            if (entity == null)
                return null;

            return new VALTEMEX.Client.BELDAVIK.Business.Entities.SpeedUnitOfMeasure
            {
                EntityId = entity.EntityId.ToType<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISpeedUnitOfMeasure>(),
                Name = entity.Name
            };
        }

        public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ISpeedUnitOfMeasure ToDataEntity(this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ISpeedUnitOfMeasure entity)
        {
            if (entity == null)
                return null;

            // The data instance comes from the container and receives the id in its existing
            // EntityId. There is no loadAll flag because this entity has no nested reference to
            // shorten.
            var data = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ISpeedUnitOfMeasure>();
            data.EntityId.Id = entity.EntityId.Id;
            data.Name = entity.Name;

            return data;
        }

    }
}
