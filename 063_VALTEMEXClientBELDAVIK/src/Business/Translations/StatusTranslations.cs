/*
 * Maps the Status enum to and from status data entities, using the enum's numeric value as the
 * entity key.
 */
using DataEntities = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;


namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class StatusTranslations
    {
        #region To Business Methods
        public static Status ToBusinessEntity(this DataEntities.IStatus entity)
        {
            // A null entity maps to Status.Current. Otherwise Id is cast to the enum without a
            // range check.
            if (entity == null)
                return Status.Current;

            return (Status)entity.EntityId.Id;
        }
        #endregion

        #region To Data Methods
        public static DataEntities.IStatus ToDataEntity(this Status entity)
        {
            var returnEntity = Core.Container.Current.Resolve<DataEntities.IStatus>();
            returnEntity.EntityId.Id = (int)entity;
            // The name is the member's name, or the number as text when no member has that value.
            returnEntity.Name = entity.ToString();

            return returnEntity;
        }
        #endregion
    }
}
