/*
 * Maps Language to the Language table, keyed by LanguageID, storing two- and three-letter codes
 * and a Description. The localization mappings reference these rows through LanguageID.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class LanguageMap : ClassMap<Language>
    {
        // constructors
        public LanguageMap()
        {
            Table("Language");

            Id(x => x.Id).Column("LanguageID");
            Map(x => x.TwoLetterLanguageCode);
            Map(x => x.ThreeLetterLanguageCode);
            Map(x => x.Description);
        }
    }
}
