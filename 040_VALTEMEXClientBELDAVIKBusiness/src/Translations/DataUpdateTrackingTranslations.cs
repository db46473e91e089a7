/*
 * Converts data update tracking records between the data-layer contract and the business entity,
 * in both directions, as extension methods. Reading from the data layer builds a business object
 * and translates Territory and ServiceTool in full. Writing back fills an instance resolved from
 * the container. The loadAll flag then decides whether those two references are translated in full
 * or reduced to shells that carry only their ids.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    #region Namespace Imports

    #region System
    #endregion

    #region VALTEMEX.Core
    using VALTEMEX.Core;
    #endregion

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Entities;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    #endregion

    internal static class DataUpdateTrackingTranslations
    {
        /// <summary>
        /// A null source returns null. Otherwise every scalar is copied, and both nested references
        /// go through their own ToBusinessEntity methods, which decide how a null reference is
        /// handled. The id is produced by ToType with the business interface as its type argument.
        /// </summary>
        public static VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDataUpdateTracking ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDataUpdateTracking entity)
        {
            if (entity == null)
                return null;

            return new VALTEMEX.Client.BELDAVIK.Business.Entities.DataUpdateTracking
            {
                EntityId = entity.EntityId.ToType<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDataUpdateTracking>(),
                DataType = entity.DataType,
                SequenceNumber = entity.SequenceNumber,
                Territory = entity.Territory.ToBusinessEntity(),
                Disabled = entity.Disabled,
                ServiceProviderId = entity.ServiceProviderId,
                BulkLoaded = entity.BulkLoaded,
                ServiceTool = entity.ServiceTool.ToBusinessEntity()
            };
        }

        public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDataUpdateTracking ToDataEntity(this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDataUpdateTracking entity, bool loadAll)
        {
            if (entity == null)
                return null;

            // The data object comes from Container.Current rather than a constructor, so this
            // class names only the data contract. The id is written into the object's existing
            // EntityId.
            var data = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDataUpdateTracking>();
            data.EntityId.Id = entity.EntityId.Id;
            data.DataType = entity.DataType;
            data.SequenceNumber = entity.SequenceNumber;
            data.Disabled = entity.Disabled;
            data.ServiceProviderId = entity.ServiceProviderId;
            data.BulkLoaded = entity.BulkLoaded;

            // With loadAll false, Territory and ServiceTool become fresh container instances that
            // hold only the source ids. The source must therefore have both references set, or
            // reading their EntityId throws.
            if (loadAll)
            {
                data.Territory = entity.Territory.ToDataEntity();
                data.ServiceTool = entity.ServiceTool.ToDataEntity();
            }
            else
            {
                data.Territory = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ITerritory>();
                data.Territory.EntityId.Id = entity.Territory.EntityId.Id;

                data.ServiceTool = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IServiceTool>();
                data.ServiceTool.EntityId.Id = entity.ServiceTool.EntityId.Id;
            }
        

            return data;
        }

    }
}
