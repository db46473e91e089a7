/*
 * Translates a reason for a service sub-status change between data and business forms, carrying
 * only the id, Code and Description. Both directions return null for null input.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using IDataElements = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    public static class ServiceSubStatusChangeReasonTranslations
    {
        public static IServiceSubStatusChangeReason ToBusinessEntity(this IDataElements.IServiceSubStatusChangeReason entity)
        {
            if (entity == null) return null;

            return new ServiceSubStatusChangeReason()
            {
                EntityId = entity.EntityId.ToType<IServiceSubStatusChangeReason>(),
                Code = entity.Code,
                Description = entity.Description
            };
        }

        public static IDataElements.IServiceSubStatusChangeReason ToDataEntity(this IServiceSubStatusChangeReason entity)
        {
            if (entity == null) return null;

            // The data instance is resolved from Container.Current, and its existing EntityId
            // receives the business Id.
            var newEntity = Container.Current.Resolve<IDataElements.IServiceSubStatusChangeReason>();

            newEntity.EntityId.Id = entity.EntityId.Id;
            newEntity.Code = entity.Code;
            newEntity.Description = entity.Description;

            return newEntity;
        }
    }
}
