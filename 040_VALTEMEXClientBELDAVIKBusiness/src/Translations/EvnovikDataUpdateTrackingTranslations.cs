/*
 * Converts Evnovik data update tracking records between the data-access and business forms. The
 * id, DataType, SequenceNumber, CustomerLocationNumber and TimeStamp are copied one to one in both
 * directions. A null input gives null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using IDataAccessEvnovikDataUpdateTracking = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IEvnovikDataUpdateTracking;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class EvnovikDataUpdateTrackingTranslations
    {
        public static IEvnovikDataUpdateTracking ToBusinessEntity(this IDataAccessEvnovikDataUpdateTracking entity)
        {
            if (entity == null)
            {
                return null;
            }

            // A new business object is created, and EntityId is converted through ToType so that
            // it is typed for IEvnovikDataUpdateTracking.
            return new EvnovikDataUpdateTracking
            {
                EntityId = entity.EntityId.ToType<IEvnovikDataUpdateTracking>(),

                // properties
                DataType = entity.DataType,
                SequenceNumber = entity.SequenceNumber,
                CustomerLocationNumber = entity.CustomerLocationNumber,
                TimeStamp = entity.TimeStamp
            };
        }

        public static IDataAccessEvnovikDataUpdateTracking ToDataEntity(this IEvnovikDataUpdateTracking entity)
        {
            if (entity == null)
            {
                return null;
            }

            // The target is resolved from the container, and its EntityId must already exist for
            // the Id assignment below to work.
            var rtn = Container.Current.Resolve<IDataAccessEvnovikDataUpdateTracking>();

            // Only the Id value crosses over; the EntityId object that belongs to the resolved
            // instance is kept.
            rtn.EntityId.Id = entity.EntityId.Id;

            // properties
            rtn.DataType = entity.DataType;
            rtn.SequenceNumber = entity.SequenceNumber;
            rtn.CustomerLocationNumber = entity.CustomerLocationNumber;
            rtn.TimeStamp = entity.TimeStamp;

            return rtn;
        }
    }
}
