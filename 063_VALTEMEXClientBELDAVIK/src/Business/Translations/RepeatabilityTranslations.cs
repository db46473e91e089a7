/*
 * Converts repeatability settings between data and business forms. Apart from the weighing
 * configuration, which goes through its own translation, each value is copied as it is, in groups:
 * the plain values, the fine-range values, the automatic values with their fine-range
 * counterparts, the Rep5ABA values, and the method and stabilisation time. Both directions copy
 * the same list of properties, so a new property has to be added to both or it is lost on one side
 * of a round trip.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class RepeatabilityTranslations
    {
        /// <summary>
        /// Returns null for a null source; the configuration is translated fully, and with it the
        /// configuration's model and lookup references.
        /// </summary>
        public static IRepeatability ToBusinessEntity(this Data.Contracts.Entities.IRepeatability entity)
        {
            if (entity == null)
                return null;

            // Each group is copied on its own, with no check that its reference weight, plus and
            // minus tolerances or points agree with the plain or fine-range values.
            Repeatability data = new Repeatability()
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
                RepAutoTolWtValueMinus =  entity.RepAutoTolWtValueMinus,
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

            return data;
        }

        public static Data.Contracts.Entities.IRepeatability ToDataEntity(this IRepeatability entity, bool loadAll)
        {
            if (entity == null)
                return null;

            // The data instance comes from the container; its EntityId object is filled in place
            // rather than replaced.
            var data = Container.Current.Resolve<Data.Contracts.Entities.IRepeatability>();

            data.EntityId.Id = entity.EntityId.Id;
            // loadAll true translates the configuration with loadAll true, so its model and
            // lookups are written in full; false sends an id-only configuration and needs
            // Configuration to be non-null. For example, a configuration with id 7 becomes a
            // resolved configuration with only EntityId.Id = 7 assigned.
            if (loadAll)
                data.Configuration = entity.Configuration.ToDataEntity(true);
            else
            {
                data.Configuration = Container.Current.Resolve<Data.Contracts.Entities.IModelWeighingConfiguration>();
                data.Configuration.EntityId.Id = entity.Configuration.EntityId.Id;
            }
            // The remaining values are straight copies in the same order as in the read, which
            // makes the two lists easy to check against each other.
            data.ReferenceWeight = entity.ReferenceWeight;
            data.Tolerance = entity.Tolerance;
            data.Points = entity.Points;
            data.RepRefWtValueFineRange = entity.RepRefWtValueFineRange;
            data.RepTolWtValuePlusFineRange = entity.RepTolWtValuePlusFineRange;
            data.RepTolWtValueMinusFineRange = entity.RepTolWtValueMinusFineRange;
            data.RepAutoRefWtValue = entity.RepAutoRefWtValue;
            data.RepAutoTolWtValuePlus = entity.RepAutoTolWtValuePlus;
            data.RepAutoTolWtValueMinus = entity.RepAutoTolWtValueMinus;
            data.RepAutoPoints = entity.RepAutoPoints;
            data.RepAutoMethodChapter = entity.RepAutoMethodChapter;
            data.RepAutoMethodVersion = entity.RepAutoMethodVersion;
            data.RepAutoRefWtValueFineRange = entity.RepAutoRefWtValueFineRange;
            data.RepAutoTolWtValuePlusFineRange = entity.RepAutoTolWtValuePlusFineRange;
            data.RepAutoTolWtValueMinusFineRange = entity.RepAutoTolWtValueMinusFineRange;
            data.RepAutoPointsFineRange = entity.RepAutoPointsFineRange;
            data.RepAutoMethodChapterFineRange = entity.RepAutoMethodChapterFineRange;
            data.RepAutoMethodVersionFineRange = entity.RepAutoMethodVersionFineRange;
            data.Rep5ABARefWtValue = entity.Rep5ABARefWtValue;
            data.Rep5ABATolWtValuePlus = entity.Rep5ABATolWtValuePlus;
            data.Rep5ABAMethodChapter = entity.Rep5ABAMethodChapter;
            data.Rep5ABAMethodVersion = entity.Rep5ABAMethodVersion;
            data.RepMethode = entity.RepMethode;
            data.McStabilisationTimeValue = entity.McStabilisationTimeValue;

            return data;
        }
    }
}
