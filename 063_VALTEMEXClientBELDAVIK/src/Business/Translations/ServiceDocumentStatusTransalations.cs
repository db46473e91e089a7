/*
 * Maps the ServiceDocumentStatus enum to and from its data-layer record by way of the record's
 * numeric EntityId.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using IDataElements = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ServiceDocumentStatusTransalations
    {
        public static ServiceDocumentStatus ToBusinessEntity(this IDataElements.IServiceDocumentStatus entity)
        {
            // A missing status record is read as InProgress rather than null, since the enum value
            // cannot be null.
            if (entity == null) return Contracts.Entities.ServiceDocumentStatus.InProgress;

            // The record's id is cast straight to the enum, so an id with no matching member still
            // yields that number as the enum value.
            return(ServiceDocumentStatus)entity.EntityId.Id;

        }

        public static IDataElements.IServiceDocumentStatus ToDataEntity(this ServiceDocumentStatus entity)
        {
            var newEntity = Container.Current.Resolve<IDataElements.IServiceDocumentStatus>();
            
            newEntity.EntityId.Id = (int)entity;
           // Name takes the enum's text; InProgress becomes "InProgress", while an undefined
           // number becomes its digits.
           newEntity.Name = entity.ToString();

            return newEntity;
        }
    }
}
