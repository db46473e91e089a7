/*
 * Maps Repeatability, which belongs to a weighing configuration through
 * ModelWeighingConfigurationID and otherwise holds only plain columns. The properties fall into
 * groups by prefix: Rep, RepAuto, the RepAuto FineRange set and Rep5ABA. Each group carries
 * reference weight and tolerance values, and the RepAuto and Rep5ABA groups also carry method
 * chapter and version.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class RepeatabilityMap : ClassMap<Repeatability>
    {
        public RepeatabilityMap()
        {
            Id(x => x.Id).Column("RepeatabilityID");
            References(x => x.Configuration).Column("ModelWeighingConfigurationID");

            // None of these properties has a Column override, so renaming any of them also renames
            // the column the mapping expects.
            Map(x => x.ReferenceWeight);
            Map(x => x.Tolerance);
            Map(x => x.Points);
            Map(x => x.RepRefWtValueFineRange);
            Map(x => x.RepTolWtValuePlusFineRange);
            Map(x => x.RepTolWtValueMinusFineRange);
            Map(x => x.RepAutoRefWtValue);
            Map(x => x.RepAutoTolWtValuePlus);
            Map(x => x.RepAutoTolWtValueMinus);
            Map(x => x.RepAutoPoints);
            Map(x => x.RepAutoMethodChapter);
            Map(x => x.RepAutoMethodVersion);
            Map(x => x.RepAutoRefWtValueFineRange);
            Map(x => x.RepAutoTolWtValuePlusFineRange);
            Map(x => x.RepAutoTolWtValueMinusFineRange);
            Map(x => x.RepAutoPointsFineRange);
            Map(x => x.RepAutoMethodChapterFineRange);
            Map(x => x.RepAutoMethodVersionFineRange);
            Map(x => x.Rep5ABARefWtValue);
            Map(x => x.Rep5ABATolWtValuePlus);
            Map(x => x.Rep5ABAMethodChapter);
            Map(x => x.Rep5ABAMethodVersion);
            // RepMethode and McStabilisationTimeValue sit outside the prefixed groups.
            Map(x => x.RepMethode);
            Map(x => x.McStabilisationTimeValue);
        }
    }
}
