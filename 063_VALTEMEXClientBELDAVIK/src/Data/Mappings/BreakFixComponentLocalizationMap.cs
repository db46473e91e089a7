/*
 * Maps per-language descriptions of break-fix components, tying each row to one Language and one
 * BreakFixComponent through the LanguageID and BreakFixComponentID foreign keys.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class BreakFixComponentLocalizationMap : ClassMap<BreakFixComponentLocalization>
    {
        public BreakFixComponentLocalizationMap()
        {
            Table("EVNOVIK_BreakFixComponentLocalization");
            Id(x => x.Id).Column("BreakFixComponentLocalizationID");
            References(x => x.Language).Column("LanguageID");
            // Description has no explicit column, so it uses the property name.
            Map(x => x.Description);
            References(x => x.BreakFixComponent).Column("BreakFixComponentID");
        }
    }
}
