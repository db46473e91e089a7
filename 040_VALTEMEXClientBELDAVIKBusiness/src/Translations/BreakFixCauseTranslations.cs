/*
 * Converts break-fix causes between the data contract and the business entity by copying the id,
 * Code and Description, and returns null for null input.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class BreakFixCauseTranslations
    {
        public static IBreakFixCause ToBusinessEntity(this Data.Contracts.Entities.IBreakFixCause entity)
        {
            if (entity == null)
                return null;

            return new BreakFixCause()
            {
                EntityId = entity.EntityId.ToType<IBreakFixCause>(),
                Code = entity.Code,
                Description = entity.Description
            };
        }

        public static Data.Contracts.Entities.IBreakFixCause ToDataEntity(this IBreakFixCause entity)
        {
            if (entity == null) return null;
            // The data object is resolved from the Container rather than created, and its existing
            // EntityId receives the copied Id.
            Data.Contracts.Entities.IBreakFixCause result = Container.Current.Resolve<Data.Contracts.Entities.IBreakFixCause>();
            result.EntityId.Id = entity.EntityId.Id;
            result.Code = entity.Code;
            result.Description = entity.Description;
            return result;
        }
    }
}
