/*
 * Maps a sales lead between its data and business forms and hands the nested lead type and each
 * attachment to their own extension overloads. On the data side the details object is stored as
 * XML: ToBusinessEntity deserializes it into SalesLeadDetails and ToDataEntity serializes it back.
 * A nested value that is null can still be passed to these overloads, because extension methods
 * accept a null receiver.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    using VALTEMEX.Core;
    using System;
    using System.Linq;

    internal static class SalesLeadTranslations
    {
        public static Contracts.Entities.ISalesLead ToBusinessEntity(this Data.Contracts.Entities.ISalesLead entity)
        {
            if (entity == null) return null;
            var result = new Entities.SalesLead
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.ISalesLead>(),
                Type = entity.Type.ToBusinessEntity(),
                CustomerName = entity.CustomerName,
                CustomerCity = entity.CustomerCity,
                CustomerState = entity.CustomerState,
                CustomerPostalCode = entity.CustomerPostalCode,
                AssignmentNumber = entity.AssignmentNumber,
                IsSynchronized = entity.IsSynchronized,
                Details = entity.SalesLeadXml.DeserializeFromXmlTo<Entities.SalesLeadDetails>(),
                CreatedDate = entity.CreatedDate
            };
            // Attachments is replaced only when the source list exists. With a null list the
            // result keeps whatever Attachments value a new SalesLead starts with, and an empty
            // list becomes a new empty list.
            if (entity.Attachments != null) result.Attachments = entity.Attachments.Select(x => x.ToBusinessEntity()).ToList();
            return result;
        }

        public static Data.Contracts.Entities.ISalesLead ToDataEntity(this Contracts.Entities.ISalesLead entity)
        {
            if (entity == null) return null;
            var result = Container.Current.Resolve<Data.Contracts.Entities.ISalesLead>();
            result.EntityId.Id = entity.EntityId.Id;
            result.Type = entity.Type.ToDataEntity();
            result.CustomerName = entity.CustomerName;
            result.CustomerCity = entity.CustomerCity;
            result.CustomerState = entity.CustomerState;
            result.CustomerPostalCode = entity.CustomerPostalCode;
            result.AssignmentNumber = entity.AssignmentNumber;
            result.IsSynchronized = entity.IsSynchronized;
            // Details goes back to XML through SerializeToXml, so the data record holds text
            // rather than the SalesLeadDetails object read in ToBusinessEntity.
            result.SalesLeadXml = entity.Details.SerializeToXml();
            result.CreatedDate = entity.CreatedDate;
            // As in ToBusinessEntity, a null attachment list leaves the resolved instance's own
            // Attachments value untouched.
            if (entity.Attachments != null) result.Attachments = entity.Attachments.Select(x => x.ToDataEntity()).ToList();
            return result;
        }
    }
}
