/*
 * Converts data-update tracking records between the data-layer interface and the business entity
 * in both directions. ToBusinessEntity builds a new business object and converts the nested
 * Territory and ServiceTool through their own ToBusinessEntity extensions. ToDataEntity takes an
 * empty data object from Container.Current and copies the scalar fields onto it. Its loadAll flag
 * decides whether the two related objects are fully converted or replaced by fresh data objects
 * that carry only their key.
 */
using DataEntities = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;

using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class DataUpdateTrackingTranslations
    {
        #region To Business Methods
        /// <summary>
        /// A null data entity yields null, so callers can translate optional references without
        /// checking first.
        /// </summary>
        public static IDataUpdateTracking ToBusinessEntity(this DataEntities.IDataUpdateTracking entity)
        {
            if (entity == null)
                return null;

            return new  DataUpdateTracking()
            {
                EntityId = entity.EntityId.ToType<IDataUpdateTracking>(),
                DataType = entity.DataType,
                SequenceNumber = entity.SequenceNumber,
                Territory = entity.Territory.ToBusinessEntity(),
                Disabled = entity.Disabled,
                ServiceProviderId = entity.ServiceProviderId,
                ServiceTool = entity.ServiceTool.ToBusinessEntity()
            };
        }
        #endregion

        #region To Data Methods
        public static DataEntities.IDataUpdateTracking ToDataEntity(this IDataUpdateTracking entity, bool loadAll)
        {
            if (entity == null)
                return null;

            // The data object comes from the container rather than being constructed here, and it
            // must already expose a non-null EntityId, because only its Id is written.
            var returnEntity = Container.Current.Resolve<DataEntities.IDataUpdateTracking>();
            returnEntity.EntityId.Id = entity.EntityId.Id;
            returnEntity.DataType = entity.DataType;
            returnEntity.SequenceNumber = entity.SequenceNumber;
            returnEntity.Disabled = entity.Disabled;
            returnEntity.ServiceProviderId = entity.ServiceProviderId;

            // With loadAll false, Territory and ServiceTool must both be non-null, since their
            // EntityId.Id is read directly. The resulting stubs let the data layer link by key
            // without the related fields.
            if (loadAll)
            {
                returnEntity.Territory = entity.Territory.ToDataEntity();
                returnEntity.ServiceTool = entity.ServiceTool.ToDataEntity();
            }
            else
            {
                returnEntity.Territory = Container.Current.Resolve<DataEntities.ITerritory>();
                returnEntity.Territory.EntityId.Id = entity.Territory.EntityId.Id;

                returnEntity.ServiceTool = Container.Current.Resolve<DataEntities.IServiceTool>();
                returnEntity.ServiceTool.EntityId.Id = entity.ServiceTool.EntityId.Id;
            }


            return returnEntity;
        }
        #endregion
    }
}
