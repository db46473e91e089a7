/*
 * Translates service sub-statuses between their data and business forms, copying the id, name,
 * priority, SAP code and the completed and serviced flags; null returns null.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    using VALTEMEX.Core;

    internal static class ServiceSubStatusTranslations
    {
        public static Contracts.Entities.IServiceSubStatus ToBusinessEntity(this Data.Contracts.Entities.IServiceSubStatus entity)
        {
            if (entity == null) return null;
            // Every field is assigned directly with no nested translation, so the business object
            // mirrors the data record one to one, apart from the EntityId passing through ToType.
            return new Entities.ServiceSubStatus()
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.IServiceSubStatus>(),
                IsCompleted = entity.IsCompleted,
                IsServiced = entity.IsServiced,
                Name = entity.Name,
                Priority = entity.Priority,
                SAPZCode = entity.SAPZCode
            };
        }

        public static Data.Contracts.Entities.IServiceSubStatus ToDataEntity(this Contracts.Entities.IServiceSubStatus entity)
        {
            if (entity == null) return null;
            // The resolved instance must already hold an EntityId object, because only its Id is
            // written.
            var result = Container.Current.Resolve<Data.Contracts.Entities.IServiceSubStatus>();
            result.EntityId.Id = entity.EntityId.Id;
            result.IsCompleted = entity.IsCompleted;
            result.IsServiced = entity.IsServiced;
            result.Name = entity.Name;
            result.Priority = entity.Priority;
            result.SAPZCode = entity.SAPZCode;
            return result;
        }
    }
}
