/*
 * Translates states or provinces, each with a code, a description and a country, between the
 * data-layer interface and the business class. Country is converted through its own extension in
 * both directions, with no loadAll flag, so translating a state always converts its country in
 * full too.
 */
using VALTEMEX.Core;
using DataEntities = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;


namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class StateProvinceTranslations
    {
        #region To Business Methods
        public static IStateProvince ToBusinessEntity(this DataEntities.IStateProvince entity)
        {
            if (entity == null)
                return null;

            return new StateProvince()
            {
                EntityId = entity.EntityId.ToType<IStateProvince>(),
                Code = entity.Code,
                Description = entity.Description,
                Country = entity.Country.ToBusinessEntity()

            };
        }
        #endregion

        #region To Data Methods
        public static DataEntities.IStateProvince ToDataEntity(this IStateProvince entity)
        {
            if (entity == null)
                return null;

            var returnEntity = Container.Current.Resolve<DataEntities.IStateProvince>();
            returnEntity.EntityId.Id = entity.EntityId.Id;
            returnEntity.Code = entity.Code;
            returnEntity.Description = entity.Description;
            // Unlike the stubbed references in the other translations here, the country is
            // converted completely every time.
            returnEntity.Country = entity.Country.ToDataEntity();
            return returnEntity;
        }
        #endregion
    }
}
