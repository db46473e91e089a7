/*
 * Holds repeatability test settings for one model weighing configuration: a base reference weight,
 * tolerance and point count, then optional groups for the fine range, the RepAuto method and its
 * fine range, and the Rep5ABA method, plus method and stabilisation values.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IRepeatability : IEntity, IEntity<IRepeatability>
    {
        IModelWeighingConfiguration Configuration { get; set; }
        decimal ReferenceWeight { get; set; }
        decimal Tolerance { get; set; }
        /// <summary>
        /// Points is a non-nullable long, while the RepAuto point counts below are nullable int.
        /// </summary>
        long Points { get; set; }
        /// <summary>
        /// Every member from here on is nullable, so each group may be left empty.
        /// </summary>
        decimal? RepRefWtValueFineRange { get; set; }
        decimal? RepTolWtValuePlusFineRange { get; set; }
        decimal? RepTolWtValueMinusFineRange { get; set; }
        decimal? RepAutoRefWtValue { get; set; }
        decimal? RepAutoTolWtValuePlus { get; set; }
        decimal? RepAutoTolWtValueMinus { get; set; }
        int? RepAutoPoints { get; set; }
        string RepAutoMethodChapter { get; set; }
        string RepAutoMethodVersion { get; set; }
        decimal? RepAutoRefWtValueFineRange { get; set; }
        decimal? RepAutoTolWtValuePlusFineRange { get; set; }
        decimal? RepAutoTolWtValueMinusFineRange { get; set; }
        int? RepAutoPointsFineRange { get; set; }
        string RepAutoMethodChapterFineRange { get; set; }
        string RepAutoMethodVersionFineRange { get; set; }
        decimal? Rep5ABARefWtValue { get; set; }
        decimal? Rep5ABATolWtValuePlus { get; set; }
        string Rep5ABAMethodChapter { get; set; }
        string Rep5ABAMethodVersion { get; set; }
        int? RepMethode { get; set; }
        decimal? McStabilisationTimeValue { get; set; }
    }
}
