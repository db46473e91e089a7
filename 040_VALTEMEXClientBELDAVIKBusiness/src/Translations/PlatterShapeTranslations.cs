namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// Converts platter shapes; both directions carry only the identifier and the name.
    /// </summary>
    internal static class PlatterShapeTranslations
    {
        #region Methods

        /// <summary>
        /// Translates this <paramref name="entity"/> into the belonging business entity.
        /// </summary>
        /// <param name="entity">The entity that should be translated.</param>
        /// <returns>The belonging business entity.</returns>
        public static IPlatterShape ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IPlatterShape entity)
        {
            if (entity == null)
            {
                return null;
            }

            return new PlatterShape
            {
                EntityId = entity.EntityId.ToType<IPlatterShape>(),
                Name = entity.Name,
            };
        }

        /// <summary>
        /// Translates this business <paramref name="entity"/> into the belonging data entity.
        /// </summary>
        /// <param name="entity">The business entity that should be translated.</param>
        /// <returns>The belonging data entity.</returns>
        public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IPlatterShape ToDataEntity(this IPlatterShape entity)
        {
            if (entity == null)
            {
                return null;
            }

            var dataEntity = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IPlatterShape>();
            dataEntity.EntityId.Id = entity.EntityId.Id;
            dataEntity.Name = entity.Name;

            return dataEntity;
        }

        #endregion
    }
}
