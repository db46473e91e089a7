/*
 * Converts repeatability settings between the data-layer and business-layer forms through a pair
 * of extension methods. ToBusinessEntity builds a new Repeatability from a data entity and hands
 * the linked weighing configuration to that type's own ToBusinessEntity. ToDataEntity goes the
 * other way: it takes a data entity from Container.Current and fills it, with the loadAll flag
 * deciding whether the configuration is translated in full or reduced to a stub that holds only
 * its id. Both methods map null to null, so callers translating an optional reference need no
 * extra check.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// Because these are extension methods on the interfaces, a call such as
    /// entity.ToBusinessEntity() binds here by the static type of the argument; the class is
    /// internal, so only this business assembly can call them.
    /// </summary>
    internal static class RepeatabilityTranslations
    {
        #region Methods

        /// <summary>
        /// Translates this <paramref name="entity"/> into the belonging business entity.
        /// </summary>
        /// <param name="entity">The entity that should be translated.</param>
        /// <returns>The belonging business entity.</returns>
        public static IRepeatability ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IRepeatability entity)
        {
            // A missing repeatability record passes through as null instead of throwing.
            if (entity == null)
            {
                return null;
            }

            // Configuration is the only property converted by another translation; every other
            // value is assigned as-is, with no conversion or check. The same set of fields is
            // copied in both directions, so a new field must be added here and in ToDataEntity, or
            // it is lost on a round trip.
            return new Repeatability
            {
                EntityId = entity.EntityId.ToType<IRepeatability>(),
                Configuration = entity.Configuration.ToBusinessEntity(),
                ReferenceWeight = entity.ReferenceWeight,
                Tolerance = entity.Tolerance,
                Points = entity.Points,
                RepRefWtValueFineRange = entity.RepRefWtValueFineRange,
                RepTolWtValuePlusFineRange = entity.RepTolWtValuePlusFineRange,
                RepTolWtValueMinusFineRange = entity.RepTolWtValueMinusFineRange,
                RepAutoRefWtValue = entity.RepAutoRefWtValue,
                RepAutoTolWtValuePlus = entity.RepAutoTolWtValuePlus,
                RepAutoTolWtValueMinus = entity.RepAutoTolWtValueMinus,
                RepAutoPoints = entity.RepAutoPoints,
                RepAutoMethodChapter = entity.RepAutoMethodChapter,
                RepAutoMethodVersion = entity.RepAutoMethodVersion,
                RepAutoRefWtValueFineRange = entity.RepAutoRefWtValueFineRange,
                RepAutoTolWtValuePlusFineRange = entity.RepAutoTolWtValuePlusFineRange,
                RepAutoTolWtValueMinusFineRange = entity.RepAutoTolWtValueMinusFineRange,
                RepAutoPointsFineRange = entity.RepAutoPointsFineRange,
                RepAutoMethodChapterFineRange = entity.RepAutoMethodChapterFineRange,
                RepAutoMethodVersionFineRange = entity.RepAutoMethodVersionFineRange,
                Rep5ABARefWtValue = entity.Rep5ABARefWtValue,
                Rep5ABATolWtValuePlus = entity.Rep5ABATolWtValuePlus,
                Rep5ABAMethodChapter = entity.Rep5ABAMethodChapter,
                Rep5ABAMethodVersion = entity.Rep5ABAMethodVersion,
                RepMethode = entity.RepMethode,
                McStabilisationTimeValue = entity.McStabilisationTimeValue
            };
        }

        /// <summary>
        /// Translates this business <paramref name="entity"/> into the belonging data entity.
        /// </summary>
        /// <param name="entity">The business entity that should be translated.</param>
        /// <param name="loadAll">A value indicating whether all sub entities should be loaded.</param>
        /// <returns>The belonging data entity.</returns>
        public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IRepeatability ToDataEntity(this IRepeatability entity, bool loadAll)
        {
            // Same null rule as in ToBusinessEntity: null in, null out.
            if (entity == null)
            {
                return null;
            }

            // The data entity is resolved from the container, since only its interface is known
            // here. The next line writes into its EntityId, so the resolved instance must already
            // carry a non-null EntityId.
            var dataEntity = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IRepeatability>();
            // Only the Id value is copied into the existing EntityId object; the object itself is
            // not replaced.
            dataEntity.EntityId.Id = entity.EntityId.Id;
            // With loadAll set, the configuration is translated in full and true is passed on, so
            // its own sub entities are translated as well.
            if (loadAll)
            {
                dataEntity.Configuration = entity.Configuration.ToDataEntity(true);
            }
            else
            {
                // Otherwise a fresh configuration data entity carries only the id, which is enough
                // to point at the stored record. This path reads entity.Configuration.EntityId
                // without a null check, so it needs a non-null Configuration.
                dataEntity.Configuration = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelWeighingConfiguration>();
                dataEntity.Configuration.EntityId.Id = entity.Configuration.EntityId.Id;
            }

            // The remaining values are copied one to one, in the same order as in
            // ToBusinessEntity.
            dataEntity.ReferenceWeight = entity.ReferenceWeight;
            dataEntity.Tolerance = entity.Tolerance;
            dataEntity.Points = entity.Points;
            dataEntity.RepRefWtValueFineRange = entity.RepRefWtValueFineRange;
            dataEntity.RepTolWtValuePlusFineRange = entity.RepTolWtValuePlusFineRange;
            dataEntity.RepTolWtValueMinusFineRange = entity.RepTolWtValueMinusFineRange;
            dataEntity.RepAutoRefWtValue = entity.RepAutoRefWtValue;
            dataEntity.RepAutoTolWtValuePlus = entity.RepAutoTolWtValuePlus;
            dataEntity.RepAutoTolWtValueMinus = entity.RepAutoTolWtValueMinus;
            dataEntity.RepAutoPoints = entity.RepAutoPoints;
            dataEntity.RepAutoMethodChapter = entity.RepAutoMethodChapter;
            dataEntity.RepAutoMethodVersion = entity.RepAutoMethodVersion;
            dataEntity.RepAutoRefWtValueFineRange = entity.RepAutoRefWtValueFineRange;
            dataEntity.RepAutoTolWtValuePlusFineRange = entity.RepAutoTolWtValuePlusFineRange;
            dataEntity.RepAutoTolWtValueMinusFineRange = entity.RepAutoTolWtValueMinusFineRange;
            dataEntity.RepAutoPointsFineRange = entity.RepAutoPointsFineRange;
            dataEntity.RepAutoMethodChapterFineRange = entity.RepAutoMethodChapterFineRange;
            dataEntity.RepAutoMethodVersionFineRange = entity.RepAutoMethodVersionFineRange;
            dataEntity.Rep5ABARefWtValue = entity.Rep5ABARefWtValue;
            dataEntity.Rep5ABATolWtValuePlus = entity.Rep5ABATolWtValuePlus;
            dataEntity.Rep5ABAMethodChapter = entity.Rep5ABAMethodChapter;
            dataEntity.Rep5ABAMethodVersion = entity.Rep5ABAMethodVersion;
            dataEntity.RepMethode = entity.RepMethode;
            dataEntity.McStabilisationTimeValue = entity.McStabilisationTimeValue;

            // The filled data entity goes back to the caller; this method does not store it.
            return dataEntity;
        }

        #endregion
    }
}
