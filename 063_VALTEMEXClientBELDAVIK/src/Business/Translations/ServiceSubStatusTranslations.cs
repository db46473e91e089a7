/*
 * Translates a service sub-status between data and business forms, copying the id, the IsCompleted
 * and IsServiced flags, Name, Priority and SAPZCode one-to-one. Null in gives null out. A field
 * added to one method but not the other is lost on a round trip through both.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using DataElement = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ServiceSubStatusTranslations
    {
        public static IServiceSubStatus ToBusinessEntity(this DataElement.IServiceSubStatus entity)
        {
            if (entity == null) return null;

            return new ServiceSubStatus()
            {
                EntityId = entity.EntityId.ToType<IServiceSubStatus>(),
                IsCompleted = entity.IsCompleted,
                IsServiced = entity.IsServiced,
                Name = entity.Name,
                Priority = entity.Priority,
                SAPZCode = entity.SAPZCode
            };

        }

        public static DataElement.IServiceSubStatus ToDataEntity(this IServiceSubStatus entity)
        {
            if (entity == null) return null;

            // Resolved from the container, so its EntityId must already exist before Id is
            // written.
            var newEntity = Container.Current.Resolve<DataElement.IServiceSubStatus>();

            newEntity.EntityId.Id = entity.EntityId.Id;
            newEntity.IsCompleted = entity.IsCompleted;
            newEntity.IsServiced = entity.IsServiced;
            newEntity.Name = entity.Name;
            newEntity.Priority = entity.Priority;
            newEntity.SAPZCode = entity.SAPZCode;

            return newEntity;
        }
    }
}
