/*
 * Holds the repeatability settings for one weighing configuration: a base reference weight,
 * tolerance and point count, then nullable groups for the fine range, the Auto form, the Auto fine
 * range and the Rep5ABA form, each with its own reference weight and tolerances, and for some a
 * point count and method chapter and version.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Business entity behind IRepeatability; Validate accepts every instance.
    /// </summary>
    internal class Repeatability : EntityBase<IRepeatability>, IRepeatability
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Nothing is checked, so the base values and any of the optional groups may be left
            // unset together.
            return new ValidationResult() { IsValid = true };
        }

        #endregion IValidate members

        #region IRepeatability Members

        /// <summary>
        /// Links back to the weighing configuration these settings belong to; it can be null,
        /// because Validate does not check it.
        /// </summary>
        public IModelWeighingConfiguration Configuration { get; set; }
        public decimal ReferenceWeight { get; set; }
        public decimal Tolerance { get; set; }
        /// <summary>
        /// Points is a long here, while the Auto point counts below are nullable ints.
        /// </summary>
        public long Points { get; set; }
        /// <summary>
        /// Fine-range values are nullable, so a configuration without them leaves all three null.
        /// </summary>
        public decimal? RepRefWtValueFineRange { get; set; }
        public decimal? RepTolWtValuePlusFineRange { get; set; }
        public decimal? RepTolWtValueMinusFineRange { get; set; }
        /// <summary>
        /// The Auto group repeats the reference weight, plus and minus tolerances and points, and
        /// adds a method chapter and version as strings.
        /// </summary>
        public decimal? RepAutoRefWtValue { get; set; }
        public decimal? RepAutoTolWtValuePlus { get; set; }
        public decimal? RepAutoTolWtValueMinus { get; set; }
        public int? RepAutoPoints { get; set; }
        public string RepAutoMethodChapter { get; set; }
        public string RepAutoMethodVersion { get; set; }
        public decimal? RepAutoRefWtValueFineRange { get; set; }
        public decimal? RepAutoTolWtValuePlusFineRange { get; set; }
        public decimal? RepAutoTolWtValueMinusFineRange { get; set; }
        public int? RepAutoPointsFineRange { get; set; }
        public string RepAutoMethodChapterFineRange { get; set; }
        public string RepAutoMethodVersionFineRange { get; set; }
        /// <summary>
        /// The Rep5ABA group has only a plus tolerance, with no minus counterpart.
        /// </summary>
        public decimal? Rep5ABARefWtValue { get; set; }
        public decimal? Rep5ABATolWtValuePlus { get; set; }
        public string Rep5ABAMethodChapter { get; set; }
        public string Rep5ABAMethodVersion { get; set; }
        /// <summary>
        /// Nullable int; it can stay null.
        /// </summary>
        public int? RepMethode { get; set; }
        public decimal? McStabilisationTimeValue { get; set; }

        #endregion IRepeatability Members
    }
}
