/*
 * Converts contract coverages between the data-access entity and the business entity. Each
 * direction copies the id, Code and Description, and a null input gives null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using IDataAccessContractCoverage = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IContractCoverage;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ContractCoverageTranslations
    {
        public static IContractCoverage ToBusinessEntity(this IDataAccessContractCoverage entity)
        {
            if (entity == null)
            {
                return null;
            }

            // The business object is built fresh each time, and ToType converts the data-layer
            // EntityId into one typed for IContractCoverage.
            return new ContractCoverage
            {
                EntityId = entity.EntityId.ToType<IContractCoverage>(),

                // properties
                Code = entity.Code,
                Description = entity.Description
            };
        }

        public static IDataAccessContractCoverage ToDataEntity(this IContractCoverage entity)
        {
            if (entity == null)
            {
                return null;
            }

            // The target comes from the container, not from a constructor, and its existing
            // EntityId is filled in below.
            var rtn = Container.Current.Resolve<IDataAccessContractCoverage>();

            // Only the numeric Id is moved across, which relies on the resolved instance having
            // created its EntityId already.
            rtn.EntityId.Id = entity.EntityId.Id;

            // properties
            rtn.Code = entity.Code;
            rtn.Description = entity.Description;

            return rtn;
        }
    }
}
