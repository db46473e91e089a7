/*
 * Converts service sub-type records between the data-layer interface and the business entity,
 * field for field, in both directions. ToBusinessEntity builds a new ServiceSubType directly,
 * while ToDataEntity asks the container for the data implementation and fills it in. A null input
 * yields null either way.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ServiceSubTypeTranslations
    {
        public static IServiceSubType ToBusinessEntity(this Data.Contracts.Entities.IServiceSubType entity)
        {
            if (null == entity) return null;

            // The identifier goes through ToType for the business interface, while the reverse
            // direction copies only its Id value.
            return new ServiceSubType()
            {
                EntityId = entity.EntityId.ToType<IServiceSubType>(),
                Code = entity.Code,
                Description = entity.Description,
                BreakFixEnabled = entity.BreakFixEnabled,
                Order = entity.Order,
                Hourly = entity.Hourly,
                CanBeAddedToPostPaid = entity.CanBeAddedToPostPaid,
            };
        }

        public static Data.Contracts.Entities.IServiceSubType ToDataEntity(this IServiceSubType entity)
        {
            if (entity == null) return null;

            Data.Contracts.Entities.IServiceSubType entry = Container.Current.Resolve<Data.Contracts.Entities.IServiceSubType>();

            // Only the Id is written into the EntityId the resolved instance already carries, so
            // the container must hand back an instance whose EntityId is set.
            entry.EntityId.Id = entity.EntityId.Id;
            entry.Code = entity.Code;
            entry.Description = entity.Description;
            entry.BreakFixEnabled = entity.BreakFixEnabled;
            entry.Order = entity.Order;
            entry.Hourly = entity.Hourly;
            entry.CanBeAddedToPostPaid = entity.CanBeAddedToPostPaid;

            return entry;
        }
    }
}
