/*
 * Maps the ServiceDocumentStatus enum to and from a data status record whose EntityId.Id holds the
 * enum's numeric value.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    using VALTEMEX.Core;

    internal static class ServiceDocumentStatusTransalations
    {
        public static Contracts.Entities.ServiceDocumentStatus ToBusinessEntity(this Data.Contracts.Entities.IServiceDocumentStatus entity)
        {
            // An enum cannot be null, so a missing status record falls back to InProgress.
            if(entity == null) return Contracts.Entities.ServiceDocumentStatus.InProgress;
            return (Contracts.Entities.ServiceDocumentStatus)entity.EntityId.Id;
        }

        public static Data.Contracts.Entities.IServiceDocumentStatus ToDataEntity(this Contracts.Entities.ServiceDocumentStatus entity)
        {
            var result = Container.Current.Resolve<Data.Contracts.Entities.IServiceDocumentStatus>();
            result.EntityId.Id = (long)entity;
            // For a named member such as InProgress, Name is "InProgress". ToBusinessEntity reads
            // only the Id, so Name does not affect the round trip.
            result.Name = entity.ToString();
            return result;
        }
    }
}
