/*
 * Converts contract change priorities between the data contract and the business entity by copying
 * the id, Code and Description. The class is public, so callers outside this assembly can use
 * these extensions too.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    public static class ContractChangePriorityTranslations
    {
        public static IContractChangePriority ToBusinessEntity(this Data.Contracts.Entities.IContractChangePriority entity)
        {
            if (entity == null)
                return null;

            return new ContractChangePriority()
            {
                EntityId = entity.EntityId.ToType<IContractChangePriority>(),
                Code = entity.Code,
                Description = entity.Description
            };
        }

        public static Data.Contracts.Entities.IContractChangePriority ToDataEntity(this IContractChangePriority entity)
        {
            if (entity == null) return null;
            // A new data object is resolved for each call and only its EntityId.Id is set, so the
            // resolved EntityId must already exist.
            Data.Contracts.Entities.IContractChangePriority result = Container.Current.Resolve<Data.Contracts.Entities.IContractChangePriority>();
            result.EntityId.Id = entity.EntityId.Id;
            result.Code = entity.Code;
            result.Description = entity.Description;
            return result;
        }
    }
}
