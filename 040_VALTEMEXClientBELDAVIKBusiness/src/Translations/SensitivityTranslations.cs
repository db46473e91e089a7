namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// Converts sensitivity test settings, including the unit in which the drift is measured.
    /// </summary>
    internal static class SensitivityTranslations
    {
        #region Methods

        /// <summary>
        /// Translates this <paramref name="entity"/> into the belonging business entity.
        /// </summary>
        /// <param name="entity">The entity that should be translated.</param>
        /// <returns>The belonging business entity.</returns>
        public static ISensitivity ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ISensitivity entity)
        {
            if (entity == null)
            {
                return null;
            }

            return new Sensitivity
            {
                EntityId = entity.EntityId.ToType<ISensitivity>(),
                Configuration = entity.Configuration.ToBusinessEntity(),
                ReferenceWeight = entity.ReferenceWeight,
                SensitivityDrift = entity.SensitivityDrift,
                Tolerance = entity.Tolerance,
                WeightClass = entity.WeightClass,
                SensitivityDriftUnitOfMeasure = entity.SensitivityDriftUnitOfMeasure.ToBusinessEntity(),
                SensMethode = entity.SensMethode == null ? null : entity.SensMethode
            };
        }

        /// <summary>
        /// Translates this business <paramref name="entity"/> into the belonging data entity.
        /// </summary>
        /// <param name="entity">The business entity that should be translated.</param>
        /// <param name="loadAll">A value indicating whether all sub entities should be loaded.</param>
        /// <returns>The belonging data entity.</returns>
        public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ISensitivity ToDataEntity(this ISensitivity entity, bool loadAll)
        {
            if (entity == null)
            {
                return null;
            }

            var dataEntity = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ISensitivity>();
            dataEntity.EntityId.Id = entity.EntityId.Id;
            if (loadAll)
            {
                // Only the configuration depends on loadAll.
                dataEntity.Configuration = entity.Configuration.ToDataEntity(true);
            }
            else
            {
                dataEntity.Configuration = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelWeighingConfiguration>();
                dataEntity.Configuration.EntityId.Id = entity.Configuration.EntityId.Id;
            }

            dataEntity.ReferenceWeight = entity.ReferenceWeight;
            dataEntity.SensitivityDrift = entity.SensitivityDrift;
            dataEntity.Tolerance = entity.Tolerance;
            dataEntity.WeightClass = entity.WeightClass;
            // The drift unit is always converted in full, even without loadAll.
            dataEntity.SensitivityDriftUnitOfMeasure = entity.SensitivityDriftUnitOfMeasure.ToDataEntity();
            // A null method stays null, and any other value is copied as it is.
            dataEntity.SensMethode = entity.SensMethode == null ? null : entity.SensMethode;

            return dataEntity;
        }

        #endregion
    }
}
