/*
 * Maps per-language descriptions to SalesLeadTypeLocalization, pairing each row's Description with
 * a localized entity through SalesLeadTypeId and a language through LanguageId.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SalesLeadTypeLocalizationMap : ClassMap<SalesLeadTypeLocalization>
    {
        public SalesLeadTypeLocalizationMap()
        {
            Table("SalesLeadTypeLocalization");
            Id(x => x.Id).Column("SalesLeadTypeLocalizationId");
            References(x => x.LocalizedEntity).Column("SalesLeadTypeId");
            // This is stored in a column named Description by default.
            Map(x => x.Description);
            References(x => x.Language).Column("LanguageId");
        }
    }

}
