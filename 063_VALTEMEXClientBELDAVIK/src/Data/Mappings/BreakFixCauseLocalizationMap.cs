/*
 * Maps language-specific descriptions of a break-fix cause to EVNOVIK_BreakFixCauseLocalization.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class BreakFixCauseLocalizationMap : ClassMap<BreakFixCauseLocalization>
    {
        public BreakFixCauseLocalizationMap()
        {
            Table("EVNOVIK_BreakFixCauseLocalization");
            Id(x => x.Id).Column("BreakFixCauseLocalizationID");
            // LanguageID and BreakFixCauseID are foreign keys resolved to their entities, pairing
            // each description with one language and one cause.
            References(x => x.Language).Column("LanguageID");
            Map(x => x.Description);
            References(x => x.BreakFixCause).Column("BreakFixCauseID");
        }
    }
}
