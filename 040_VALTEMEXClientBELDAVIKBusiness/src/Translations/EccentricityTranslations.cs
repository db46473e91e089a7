namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// Converts eccentricity test settings, which belong to a configuration and a platter shape.
    /// </summary>
    internal static class EccentricityTranslations
    {
        #region Methods

        /// <summary>
        /// Translates this <paramref name="entity"/> into the belonging business entity.
        /// </summary>
        /// <param name="entity">The entity that should be translated.</param>
        /// <returns>The belonging business entity.</returns>
        public static IEccentricity ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IEccentricity entity)
        {
            if (entity == null)
            {
                return null;
            }

            return new Eccentricity
            {
                EntityId = entity.EntityId.ToType<IEccentricity>(),
                Configuration = entity.Configuration.ToBusinessEntity(),
                ReferenceWeight = entity.ReferenceWeight,
                Tolerance = entity.Tolerance,
                PlatterShape = entity.PlatterShape.ToBusinessEntity(),
                EccMethode = entity.EccMethode == null ? null : entity.EccMethode,
            };
        }

        /// <summary>
        /// Translates this business <paramref name="entity"/> into the belonging data entity.
        /// </summary>
        /// <param name="entity">The business entity that should be translated.</param>
        /// <param name="loadAll">A value indicating whether all sub entities should be loaded.</param>
        /// <returns>The belonging data entity.</returns>
        public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IEccentricity ToDataEntity(this IEccentricity entity, bool loadAll)
        {
            if (entity == null)
            {
                return null;
            }

            var dataEntity = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IEccentricity>();
            dataEntity.EntityId.Id = entity.EntityId.Id;
            if (loadAll)
            {
                dataEntity.Configuration = entity.Configuration.ToDataEntity(true);
            }
            else
            {
                // Without loadAll, only the configuration identifier is kept, in a new container
                // instance.
                dataEntity.Configuration = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelWeighingConfiguration>();
                dataEntity.Configuration.EntityId.Id = entity.Configuration.EntityId.Id;
            }

            dataEntity.ReferenceWeight = entity.ReferenceWeight;
            dataEntity.Tolerance = entity.Tolerance;
            // The platter shape is always converted in full, whether or not loadAll is set.
            dataEntity.PlatterShape = entity.PlatterShape.ToDataEntity();
            // A null method stays null, and any other value is copied as it is.
            dataEntity.EccMethode = entity.EccMethode == null ? null : entity.EccMethode;

            return dataEntity;
        }

        #endregion
    }
}
