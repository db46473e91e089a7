/*
 * Maps the description of a country in one language to the CountryLocalization table, linking it
 * to a country row and a language row.
 */
using FluentNHibernate.Mapping;
using System.Diagnostics.CodeAnalysis;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class CountryLocalizationMap : ClassMap<CountryLocalization>
    {
        public CountryLocalizationMap()
        {
            Table("CountryLocalization");
            Id(x => x.Id).Column("CountryLocalizationId");
            // Here the link to the parent is named Country, not LocalizedEntity as in the other
            // localization maps.
            References(x => x.Country).Column("CountryId");
            References(x => x.Language).Column("LanguageId");
            Map(x => x.Description);
        }
    }
}
