namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// Converts event types between stored records and business objects; both directions carry only
    /// the identifier and the name.
    /// </summary>
    internal static class EventTypeTranslations
    {
        #region Methods

        /// <summary>
        /// Translates this <paramref name="entity"/> into the belonging business entity.
        /// </summary>
        /// <param name="entity">The entity that should be translated.</param>
        /// <returns>The belonging business entity.</returns>
        public static IEventType ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IEventType entity)
        {
            if (entity == null)
            {
                return null;
            }

            // ToType re-types the stored identifier to the business interface; the Id value itself
            // is unchanged.
            return new EventType
            {
                EntityId = entity.EntityId.ToType<IEventType>(),
                Name = entity.Name,
            };
        }

        /// <summary>
        /// Translates this business <paramref name="entity"/> into the belonging data entity.
        /// </summary>
        /// <param name="entity">The business entity that should be translated.</param>
        /// <returns>The belonging data entity.</returns>
        public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IEventType ToDataEntity(this IEventType entity)
        {
            if (entity == null)
            {
                return null;
            }

            // The data object comes from the container, and its existing EntityId is filled in
            // place rather than replaced.
            var dataEntity = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IEventType>();
            dataEntity.EntityId.Id = entity.EntityId.Id;
            dataEntity.Name = entity.Name;

            return dataEntity;
        }

        #endregion
    }
}
