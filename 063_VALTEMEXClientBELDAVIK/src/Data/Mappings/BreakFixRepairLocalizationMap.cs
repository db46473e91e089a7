/*
 * Maps per-language descriptions of break-fix repairs, with Language and BreakFixRepair as
 * many-to-one references; unlike the attachment-type localization, it maps no Source column.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class BreakFixRepairLocalizationMap : ClassMap<BreakFixRepairLocalization>
    {
        public BreakFixRepairLocalizationMap()
        {
            Table("EVNOVIK_BreakFixRepairLocalization");
            Id(x => x.Id).Column("BreakFixRepairLocalizationID");
            References(x => x.Language).Column("LanguageID");
            Map(x => x.Description);
            References(x => x.BreakFixRepair).Column("BreakFixRepairID");
        }
    }
}
