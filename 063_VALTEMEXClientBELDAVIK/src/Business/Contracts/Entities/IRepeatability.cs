using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Repeatability test settings for one weighing configuration.
    /// </summary>
    public interface IRepeatability : IEntity<IRepeatability>
    {
        // Configuration
        IModelWeighingConfiguration Configuration { get; set; }

        // ReferenceWeight
        decimal ReferenceWeight { get; set; }

        // Tolerance
        decimal Tolerance { get; set; }

        // Points
        long Points { get; set; }
        //rep autofields
        decimal? RepRefWtValueFineRange { get; set; }  //reference wt value 1
        decimal? RepTolWtValuePlusFineRange { get; set; }  //tolerance plus
        decimal? RepTolWtValueMinusFineRange { get; set; }  // tolerance minus
        decimal? RepAutoRefWtValue { get; set; }  //reference wt value 4
        decimal? RepAutoTolWtValuePlus { get; set; }  //tolerance plus
        decimal? RepAutoTolWtValueMinus { get; set; }  // tolerance minus
        /// <summary>
        /// Each auto group carries its own point count plus a method chapter and version.
        /// </summary>
        int? RepAutoPoints { get; set; }
        string RepAutoMethodChapter { get; set; }
        string RepAutoMethodVersion { get; set; }

        /// <summary>
        /// Fine-range counterpart of the auto group above.
        /// </summary>
        decimal? RepAutoRefWtValueFineRange { get; set; } //reference wt value 5
        decimal? RepAutoTolWtValuePlusFineRange { get; set; } //reference wt value tolerance plus
        decimal? RepAutoTolWtValueMinusFineRange { get; set; } //reference wt value tolerance minus
        int? RepAutoPointsFineRange { get; set; }
        string RepAutoMethodChapterFineRange { get; set; }
        string RepAutoMethodVersionFineRange { get; set; }

        /// <summary>
        /// This group has only a plus tolerance, with no minus field.
        /// </summary>
        decimal? Rep5ABARefWtValue { get; set; } //reference wt value 6
        decimal? Rep5ABATolWtValuePlus { get; set; } //reference wt value tolerance plus
        string Rep5ABAMethodChapter { get; set; }
        string Rep5ABAMethodVersion { get; set; }
        /// <summary>
        /// Nullable method id; null means no method is chosen.
        /// </summary>
        int? RepMethode { get; set; }//method id
        decimal? McStabilisationTimeValue { get; set; }//stablility time
    }
}
