/*
 * Translates service events, which link a device and an event type to a time stamp, result,
 * sequence number, technician id, document location, file and server id. ToBusinessEntity converts
 * Device and EventType through their own extensions and copies the rest. ToDataEntity fills an
 * object from Container.Current. Its loadAll flag chooses between full conversion of the two
 * related objects and key-only stubs.
 */
using DataEntities = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;

using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ServiceEventTranslations
    {
        #region To Business Methods
        /// <summary>
        /// A null data entity gives null. ServerId is copied here as in the data direction, so both
        /// sides keep the same server id.
        /// </summary>
        public static IServiceEvent ToBusinessEntity(this DataEntities.IServiceEvent entity)
        {
            if (entity == null)
                return null;

            return new ServiceEvent()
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
        #endregion

        #region To Data Methods
        public static DataEntities.IServiceEvent ToDataEntity(this IServiceEvent entity, bool loadAll)
        {
            if (entity == null)
                return null;

            var returnEntity = Container.Current.Resolve<DataEntities.IServiceEvent>();
            returnEntity.ServerId = entity.ServerId;
            returnEntity.EntityId.Id = entity.EntityId.Id;
            returnEntity.EntityId.Id = entity.EntityId.Id;
            // A full conversion also passes true to the device translation. With loadAll false,
            // Device and EventType must be non-null, since their EntityId.Id is read for the
            // stubs.
            if (loadAll)
            {
                returnEntity.Device = entity.Device.ToDataEntity(true);
                returnEntity.EventType = entity.EventType.ToDataEntity();
            }
            else
            {
                returnEntity.Device = Container.Current.Resolve<DataEntities.IDevice>();
                returnEntity.Device.EntityId.Id = entity.Device.EntityId.Id;
                returnEntity.EventType = Container.Current.Resolve<DataEntities.IEventType>();
                returnEntity.EventType.EntityId.Id = entity.EventType.EntityId.Id;
            }
            // These values are copied after the related objects in both branches, so they do not
            // depend on loadAll.
            returnEntity.TimeStamp = entity.TimeStamp;
            returnEntity.Result = entity.Result;

            returnEntity.SequenceNumber = entity.SequenceNumber;
            returnEntity.TechnicianId = entity.TechnicianId;
            returnEntity.DocumentLocation = entity.DocumentLocation;
            returnEntity.File = entity.File;
            return returnEntity;
        }
        #endregion
    }
}
