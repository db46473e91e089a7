/*
 * Maps contract types between the data-layer contract and the business entity by copying the id,
 * Code and Description; null in either direction gives null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    public static class ContractTypeTranslations
    {
        public static IContractType ToBusinessEntity(this Data.Contracts.Entities.IContractType entity)
        {
            if (entity == null)
                return null;

            return new ContractType()
            {
                EntityId = entity.EntityId.ToType<IContractType>(),
                Code = entity.Code,
                Description = entity.Description
            };
        }

        public static Data.Contracts.Entities.IContractType ToDataEntity(this IContractType entity)
        {
            if (entity == null) return null;
            // The object is resolved from the Container and then filled, and the copied Id goes
            // into the EntityId the resolved object already carries.
            Data.Contracts.Entities.IContractType result = Container.Current.Resolve<Data.Contracts.Entities.IContractType>();
            result.EntityId.Id = entity.EntityId.Id;
            result.Code = entity.Code;
            result.Description = entity.Description;
            return result;
        }
    }
}
