/*
 * Maps a country's description in one language to CountryLocalization, which has no EVNOVIK_
 * prefix.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class CountryLocalizationMap : ClassMap<CountryLocalization>
    {
        public CountryLocalizationMap()
        {
            Table("CountryLocalization");
            Id(x => x.Id).Column("CountryLocalizationId");
            // Country and Language are many-to-one references held as foreign keys.
            References(x => x.Country).Column("CountryId");
            References(x => x.Language).Column("LanguageId");
            Map(x => x.Description);
        }
    }
}
