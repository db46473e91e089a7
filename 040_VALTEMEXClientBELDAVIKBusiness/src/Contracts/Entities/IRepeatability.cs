/*
 * Declares a repeatability test entity tied to one IModelWeighingConfiguration. The base settings
 * are a reference weight, a tolerance and a point count. The Rep-prefixed members add optional,
 * nullable groups: a fine-range set with reference weight and plus and minus tolerances, and an
 * automatic set and an automatic fine-range set, each of which adds points, a method chapter and a
 * method version. A 5ABA set holds a reference weight, a plus tolerance, a chapter and a version.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Core;

    /// <summary>
    /// Repeatability interface.
    /// </summary>
    public interface IRepeatability : IEntity<IRepeatability>
    {
        /// <summary>
        /// Gets or sets parent configuration entity.
        /// </summary>
        IModelWeighingConfiguration Configuration
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets test point weight.
        /// </summary>
        decimal ReferenceWeight
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets tolerance.
        /// </summary>
        decimal Tolerance
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets number of points.
        /// </summary>
        long Points
        {
            // Points is a long, while the automatic point counts below are nullable ints.
            get; set;
        }

        /// <summary>
        /// The non-automatic fine-range group has separate plus and minus tolerances but no point
        /// count of its own.
        /// </summary>
        decimal? RepRefWtValueFineRange
        {
            get; set;
        }

        decimal? RepTolWtValuePlusFineRange
        {
            get; set;
        }

        decimal? RepTolWtValueMinusFineRange
        {
            get; set;
        }

        decimal? RepAutoRefWtValue
        {
            get; set;
        }

        decimal? RepAutoTolWtValuePlus
        {
            get; set;
        }

        decimal? RepAutoTolWtValueMinus
        {
            get; set;
        }

        int? RepAutoPoints
        {
            get; set;
        }

        string RepAutoMethodChapter
        {
            get; set;
        }

        string RepAutoMethodVersion
        {
            get; set;
        }

        decimal? RepAutoRefWtValueFineRange
        {
            get; set;
        }

        decimal? RepAutoTolWtValuePlusFineRange
        {
            get; set;
        }

        decimal? RepAutoTolWtValueMinusFineRange
        {
            get; set;
        }

        int? RepAutoPointsFineRange
        {
            get; set;
        }

        string RepAutoMethodChapterFineRange
        {
            get; set;
        }

        string RepAutoMethodVersionFineRange
        {
            get; set;
        }

        /// <summary>
        /// The 5ABA group holds only a plus tolerance; it has no minus tolerance and no point
        /// count.
        /// </summary>
        decimal? Rep5ABARefWtValue
        {
            get; set;
        }

        decimal? Rep5ABATolWtValuePlus
        {
            get; set;
        }

        string Rep5ABAMethodChapter
        {
            get; set;
        }

        string Rep5ABAMethodVersion
        {
            get; set;
        }

        /// <summary>
        /// This is a nullable int; IEccentricity carries a similarly named EccMethode.
        /// </summary>
        int? RepMethode
        {
            get; set;
        }

        decimal? McStabilisationTimeValue
        {
            get; set;
        }
    }
}
