/*
 * Translates event types, which carry only a key and a name, between the data-layer interface and
 * the business class. Both directions return null for a null input. The data side obtains its
 * object from Container.Current before setting the key and name.
 */
using VALTEMEX.Core;
using DataEntities = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;


namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class EventTypeTranslations
    {
        #region To Business Methods
        public static IEventType ToBusinessEntity(this DataEntities.IEventType entity)
        {
            if (entity == null)
                return null;

            return new EventType()
            {
                EntityId = entity.EntityId.ToType<IEventType>(),
                Name = entity.Name

            };
        }
        #endregion

        #region To Data Methods
        public static DataEntities.IEventType ToDataEntity(this IEventType entity)
        {
            if (entity == null)
                return null;

            // The resolved object must already expose a non-null EntityId, because only its Id is
            // assigned.
            var returnEntity = Container.Current.Resolve<DataEntities.IEventType>();
            returnEntity.EntityId.Id = entity.EntityId.Id;
            returnEntity.Name = entity.Name;
            return returnEntity;
        }
        #endregion
    }
}
