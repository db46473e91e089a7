/*
 * Maps per-language descriptions of break-fix causes to EVNOVIK_BreakFixCauseLocalization, each
 * row linked to a Language and a BreakFixCause through foreign keys, so one cause can have text in
 * several languages.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Mapping for entity <see cref="BreakFixCauseLocalization"/>
    /// </summary>
    public class BreakFixCauseLocalizationMap : ClassMap<BreakFixCauseLocalization>
    {
        public BreakFixCauseLocalizationMap()
        {
            Table("EVNOVIK_BreakFixCauseLocalization");
            Id(x => x.Id).Column("BreakFixCauseLocalizationID");
            References(x => x.Language).Column("LanguageID");
            Map(x => x.Description);
            References(x => x.BreakFixCause).Column("BreakFixCauseID");
        }
    }
}
