/*
 * Maps break-fix components in both directions between the data and business layers. Each call
 * produces a new object holding the id, Code and Description, or null when given null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class BreakFixComponentTranslations
    {
        public static IBreakFixComponent ToBusinessEntity(this Data.Contracts.Entities.IBreakFixComponent entity)
        {
            if (entity == null)
                return null;

            return new BreakFixComponent()
            {
                EntityId = entity.EntityId.ToType<IBreakFixComponent>(),
                Code = entity.Code,
                Description = entity.Description
            };
        }

        public static Data.Contracts.Entities.IBreakFixComponent ToDataEntity(this IBreakFixComponent entity)
        {
            if (entity == null) return null;
            Data.Contracts.Entities.IBreakFixComponent result = Container.Current.Resolve<Data.Contracts.Entities.IBreakFixComponent>();
            // Only EntityId.Id is copied, into the EntityId supplied by the resolved
            // implementation, so that object must not be null.
            result.EntityId.Id = entity.EntityId.Id;
            result.Code = entity.Code;
            result.Description = entity.Description;
            return result;
        }
    }
}
