namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// Converts linearity test settings, which belong to one weighing configuration.
    /// </summary>
    internal static class LinearityTranslations
    {
        #region Methods

        /// <summary>
        /// Translates this <paramref name="entity"/> into the belonging business entity.
        /// </summary>
        /// <param name="entity">The entity that should be translated.</param>
        /// <returns>The belonging business entity.</returns>
        public static ILinearity ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ILinearity entity)
        {
            if (entity == null)
            {
                return null;
            }

            return new Linearity
            {
                EntityId = entity.EntityId.ToType<ILinearity>(),
                Configuration = entity.Configuration.ToBusinessEntity(),
                ReferenceWeight = entity.ReferenceWeight,
                Tolerance = entity.Tolerance,
                MaxCap = entity.MaxCap,
                Increment = entity.Increment,
                Absolute = entity.Absolute ,
            };
        }

        /// <summary>
        /// Translates this business <paramref name="entity"/> into the belonging data entity.
        /// </summary>
        /// <param name="entity">The business entity that should be translated.</param>
        /// <param name="loadAll">A value indicating whether all sub entities should be loaded.</param>
        /// <returns>The belonging data entity.</returns>
        public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ILinearity ToDataEntity(this ILinearity entity, bool loadAll)
        {
            if (entity == null)
            {
                return null;
            }

            var dataEntity = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ILinearity>();
            dataEntity.EntityId.Id = entity.EntityId.Id;
            if (loadAll)
            {
                // Passing true makes the configuration convert its own sub entities in full too.
                dataEntity.Configuration = entity.Configuration.ToDataEntity(true);
            }
            else
            {
                // Without loadAll, the configuration becomes a new container instance that holds
                // only the identifier.
                dataEntity.Configuration = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelWeighingConfiguration>();
                dataEntity.Configuration.EntityId.Id = entity.Configuration.EntityId.Id;
            }

            // These fields mirror the initializer in ToBusinessEntity, so a field added on one
            // side must be added on the other.
            dataEntity.ReferenceWeight = entity.ReferenceWeight;
            dataEntity.Tolerance = entity.Tolerance;
            dataEntity.MaxCap = entity.MaxCap;
            dataEntity.Increment = entity.Increment;
            dataEntity.Absolute = entity.Absolute;

            return dataEntity;
        }

        #endregion
    }
}
