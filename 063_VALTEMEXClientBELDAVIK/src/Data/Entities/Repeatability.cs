/*
 * Holds the repeatability test settings of one model weighing configuration. The core values
 * (reference weight, tolerance and point count) are non-nullable and read 0 when unset. The
 * fine-range, auto and 5ABA values are nullable, so each one can stay unset on its own. The auto
 * group has a reference weight, plus and minus tolerances, a point count and a method chapter and
 * version, and it repeats for the fine range. The 5ABA group has only a reference weight, a plus
 * tolerance, a chapter and a version.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class Repeatability : DataEntityBase<IRepeatability>, IRepeatability
    {
        #region Properties Implementation
        public virtual IModelWeighingConfiguration Configuration
        {
            get;
            set;
        }


        public virtual decimal ReferenceWeight
        {
            get;
            set;
        }


        public virtual decimal Tolerance
        {
            get;
            set;
        }


        /// <summary>
        /// A long count, while RepAutoPoints and RepAutoPointsFineRange are nullable ints, so
        /// copying this value into them is a narrowing conversion.
        /// </summary>
        public virtual long Points
        {
            get;
            set;
        }


        /// <summary>
        /// Fine-range values for the plain test. They read null when unset, unlike ReferenceWeight
        /// and Tolerance above, which read 0.
        /// </summary>
        public virtual decimal? RepRefWtValueFineRange
        {
            get;
            set;
        }


        public virtual decimal? RepTolWtValuePlusFineRange
        {
            get;
            set;
        }


        public virtual decimal? RepTolWtValueMinusFineRange
        {
            get;
            set;
        }


        public virtual decimal? RepAutoRefWtValue
        {
            get;
            set;
        }


        public virtual decimal? RepAutoTolWtValuePlus
        {
            get;
            set;
        }


        public virtual decimal? RepAutoTolWtValueMinus
        {
            get;
            set;
        }


        public virtual int? RepAutoPoints
        {
            get;
            set;
        }


        /// <summary>
        /// Chapter and version are strings, stored as given with no format check.
        /// </summary>
        public virtual string RepAutoMethodChapter
        {
            get;
            set;
        }


        public virtual string RepAutoMethodVersion
        {
            get;
            set;
        }


        public virtual decimal? RepAutoRefWtValueFineRange
        {
            get;
            set;
        }


        public virtual decimal? RepAutoTolWtValuePlusFineRange
        {
            get;
            set;
        }


        public virtual decimal? RepAutoTolWtValueMinusFineRange
        {
            get;
            set;
        }


        public virtual int? RepAutoPointsFineRange
        {
            get;
            set;
        }


        public virtual string RepAutoMethodChapterFineRange
        {
            get;
            set;
        }


        public virtual string RepAutoMethodVersionFineRange
        {
            get;
            set;
        }


        /// <summary>
        /// This group has no minus tolerance and no point count, unlike the auto groups.
        /// </summary>
        public virtual decimal? Rep5ABARefWtValue
        {
            get;
            set;
        }


        public virtual decimal? Rep5ABATolWtValuePlus
        {
            get;
            set;
        }


        public virtual string Rep5ABAMethodChapter
        {
            get;
            set;
        }


        public virtual string Rep5ABAMethodVersion
        {
            get;
            set;
        }


        /// <summary>
        /// Nullable int; it reads null when no method number is stored.
        /// </summary>
        public virtual int? RepMethode
        {
            get;
            set;
        }
        /// <summary>
        /// Nullable decimal that falls outside the Rep naming pattern; it reads null when unset.
        /// </summary>
        public virtual decimal? McStabilisationTimeValue { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public Repeatability() { }
        #endregion
    }
}
