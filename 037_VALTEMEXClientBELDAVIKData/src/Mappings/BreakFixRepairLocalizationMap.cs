/*
 * Maps per-language descriptions of break-fix repairs to EVNOVIK_BreakFixRepairLocalization, each
 * row linked to a Language and a BreakFixRepair through foreign keys, so a repair can have text in
 * several languages.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Mapping for entity <see cref="BreakFixRepairLocalization"/>
    /// </summary>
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
