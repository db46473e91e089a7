/*
 * Maps per-language descriptions of break-fix components to EVNOVIK_BreakFixComponentLocalization;
 * each row references a Language and a BreakFixComponent by foreign key, so one component can
 * carry a description per language.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Mapping for entity <see cref="BreakFixComponentLocalization"/>
    /// </summary>
    public class BreakFixComponentLocalizationMap : ClassMap<BreakFixComponentLocalization>
    {
        public BreakFixComponentLocalizationMap()
        {
            Table("EVNOVIK_BreakFixComponentLocalization");
            Id(x => x.Id).Column("BreakFixComponentLocalizationID");
            References(x => x.Language).Column("LanguageID");
            Map(x => x.Description);
            References(x => x.BreakFixComponent).Column("BreakFixComponentID");
        }
    }
}
