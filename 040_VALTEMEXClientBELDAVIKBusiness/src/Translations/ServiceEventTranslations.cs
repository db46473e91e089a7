/*
 * Maps service events between the data and business layers. ToBusinessEntity creates a
 * ServiceEvent, converts the linked device and event type through their own extensions, and copies
 * the scalar values. ToDataEntity resolves a data entity from Container.Current. Depending on
 * loadAll, it either translates the device and event type in full or attaches stubs that carry
 * only their ids. Null input gives null in both directions.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Entities;
    using VALTEMEX.Core;

    internal static class ServiceEventTranslations
    {
        #region Methods

        /// <summary>
        /// Translates this <paramref name="entity"/> into the belonging business entity.
        /// </summary>
        /// <param name="entity">The entity that should be translated.</param>
        /// <returns>The belonging business entity.</returns>
        public static IServiceEvent ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IServiceEvent entity)
        {
            if (entity == null)
            {
                return null;
            }

            // EventType goes through EventTypeTranslations, which turns a null event type into
            // null instead of throwing.
            return new ServiceEvent
            {
                EntityId = entity.EntityId.ToType<IServiceEvent>(),
                Device = entity.Device.ToBusinessEntity(),
                EventType = entity.EventType.ToBusinessEntity(),
                TimeStamp = entity.TimeStamp,
                Result = entity.Result,
                SequenceNumber = entity.SequenceNumber,
                TechnicianId = entity.TechnicianId,
                DocumentLocation = entity.DocumentLocation,
                File = entity.File,
                ServerId = entity.ServerId,
            };
        }

        /// <summary>
        /// Translates this business <paramref name="entity"/> into the belonging data entity.
        /// </summary>
        /// <param name="entity">The business entity that should be translated.</param>
        /// <param name="loadAll">A value indicating whether all sub entities should be loaded.</param>
        /// <returns>The belonging data entity.</returns>
        public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IServiceEvent ToDataEntity(this IServiceEvent entity, bool loadAll)
        {
            if (entity == null)
            {
                return null;
            }

            // ServerId is set outside the loadAll branch, so both modes keep it.
            var dataEntity = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IServiceEvent>();
            dataEntity.ServerId = entity.ServerId;
            dataEntity.EntityId.Id = entity.EntityId.Id;
            dataEntity.EntityId.Id = entity.EntityId.Id;
            // The device is translated with loadAll true. The event type translation takes no
            // flag, because it only copies the id and the name.
            if (loadAll)
            {
                dataEntity.Device = entity.Device.ToDataEntity(true);
                dataEntity.EventType = entity.EventType.ToDataEntity();
            }
            else
            {
                // Each stub is a fresh data entity holding only the id; no other device or event
                // type fields are copied. This path needs Device and EventType to be non-null,
                // since their EntityId is read directly.
                dataEntity.Device = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDevice>();
                dataEntity.Device.EntityId.Id = entity.Device.EntityId.Id;
                dataEntity.EventType = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IEventType>();
                dataEntity.EventType.EntityId.Id = entity.EventType.EntityId.Id;
            }

            // These scalars, together with ServerId above, make up the same set that
            // ToBusinessEntity copies, so a round trip keeps them.
            dataEntity.TimeStamp = entity.TimeStamp;
            dataEntity.Result = entity.Result;
            dataEntity.SequenceNumber = entity.SequenceNumber;
            dataEntity.TechnicianId = entity.TechnicianId;
            dataEntity.DocumentLocation = entity.DocumentLocation;
            dataEntity.File = entity.File;

            return dataEntity;
        }

        #endregion
    }
}
