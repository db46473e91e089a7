/*
 * Translates a service sub-type between data and business forms. Code, Description,
 * BreakFixEnabled, Order, Hourly and CanBeAddedToPostPaid are copied one-to-one in both
 * directions, and null in gives null out. The two methods must therefore keep the same field list.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using IDataElements = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ServiceSubTypeTranslations
    {
        public static IServiceSubType ToBusinessEntity(this IDataElements.IServiceSubType entity)
        {
            if (entity == null) return null;

            // Builds the business object directly with new, whereas the data side goes through the
            // container.
            return new ServiceSubType()
            {
                EntityId = entity.EntityId.ToType<IServiceSubType>(),
                Code = entity.Code,
                Description = entity.Description,
                BreakFixEnabled = entity.BreakFixEnabled,
                Order = entity.Order,
                Hourly = entity.Hourly,
                CanBeAddedToPostPaid = entity.CanBeAddedToPostPaid
            };

        }

        public static IDataElements.IServiceSubType ToDataEntity(this IServiceSubType entity)
        {
            if (entity == null) return null;

            // The data instance comes from Container.Current. Only its EntityId.Id is assigned, so
            // the resolved object must already hold an EntityId.
            var newEntity = Container.Current.Resolve<IDataElements.IServiceSubType>();

            newEntity.EntityId.Id = entity.EntityId.Id;
            newEntity.Code = entity.Code;
            newEntity.Description = entity.Description;
            newEntity.BreakFixEnabled = entity.BreakFixEnabled;
            newEntity.Order = entity.Order;
            newEntity.Hourly = entity.Hourly;
            newEntity.CanBeAddedToPostPaid = entity.CanBeAddedToPostPaid;

            return newEntity;
        }
    }
}
