/*
 * Translates break-fix repairs between the data-layer contract and the business entity, copying
 * the id, Code and Description and passing null through as null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class BreakFixRepairTranslations
    {
        public static IBreakFixRepair ToBusinessEntity(this Data.Contracts.Entities.IBreakFixRepair entity)
        {
            if (entity == null)
                return null;

            return new BreakFixRepair()
            {
                EntityId = entity.EntityId.ToType<IBreakFixRepair>(),
                Code = entity.Code,
                Description = entity.Description
            };
        }

        public static Data.Contracts.Entities.IBreakFixRepair ToDataEntity(this IBreakFixRepair entity)
        {
            if (entity == null) return null;
            // The Container picks the concrete data class, and the properties set below overwrite
            // its defaults for the id, Code and Description.
            Data.Contracts.Entities.IBreakFixRepair result = Container.Current.Resolve<Data.Contracts.Entities.IBreakFixRepair>();
            result.EntityId.Id = entity.EntityId.Id;
            result.Code = entity.Code;
            result.Description = entity.Description;
            return result;
        }
    }
}
