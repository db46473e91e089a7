/*
 * Converts state or province records between the data contract and the business entity, carrying
 * the code, the description and the parent Country. Country is translated in full in both
 * directions.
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

    internal static class StateProvinceTranslations
    {
        /// <summary>
        /// Null gives null. Country goes through its own ToBusinessEntity, so how a missing country
        /// is handled is decided there.
        /// </summary>
        public static VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IStateProvince ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IStateProvince entity)
        {
            if (entity == null)
                return null;

            return new VALTEMEX.Client.BELDAVIK.Business.Entities.StateProvince
            {
                EntityId = entity.EntityId.ToType<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IStateProvince>(),
                Code = entity.Code,
                Description = entity.Description,
                Country = entity.Country.ToBusinessEntity()
            };
        }

        public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IStateProvince ToDataEntity(this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IStateProvince entity)
        {
            if (entity == null)
                return null;

            // There is no loadAll flag, so Country is translated in full every time rather than
            // reduced to an id shell as in the loadAll-driven translations.
            var data = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IStateProvince>();
            data.EntityId.Id = entity.EntityId.Id;
            data.Code = entity.Code;
            data.Description = entity.Description;
            data.Country = entity.Country.ToDataEntity();
            return data;
        }

    }
}
