/*
 * Maps languages to the Language table, keyed by LanguageID; both language codes and Description
 * come from columns named exactly as their properties.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class LanguageMap : ClassMap<Language>
    {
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
