/*
 * Translates contract change types between data and business forms in both directions, copying the
 * id, Code and Description and returning null for null input.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    public static class ContractChangeTypeTranslations
    {
        public static IContractChangeType ToBusinessEntity(this Data.Contracts.Entities.IContractChangeType entity)
        {
            if (entity == null)
                return null;

            return new ContractChangeType()
            {
                EntityId = entity.EntityId.ToType<IContractChangeType>(),
                Code = entity.Code,
                Description = entity.Description
            };
        }

        public static Data.Contracts.Entities.IContractChangeType ToDataEntity(this IContractChangeType entity)
        {
            if (entity == null) return null;
            // The Container supplies the data-layer implementation, which receives the id, Code
            // and Description from the business entity.
            Data.Contracts.Entities.IContractChangeType result = Container.Current.Resolve<Data.Contracts.Entities.IContractChangeType>();
            result.EntityId.Id = entity.EntityId.Id;
            result.Code = entity.Code;
            result.Description = entity.Description;
            return result;
        }
    }
}
