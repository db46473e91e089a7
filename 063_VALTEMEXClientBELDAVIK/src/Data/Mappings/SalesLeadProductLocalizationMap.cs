/*
 * Maps per-language descriptions to SalesLeadProductLocalization, with SalesLeadProductId as the
 * foreign key to the localized entity and LanguageId as the foreign key to the language.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SalesLeadProductLocalizationMap : ClassMap<SalesLeadProductLocalization>
    {
        public SalesLeadProductLocalizationMap()
        {
            Table("SalesLeadProductLocalization");
            Id(x => x.Id).Column("SalesLeadProductLocalizationId");
            // This is a many-to-one reference, so several localization rows can point at the same
            // entity.
            References(x => x.LocalizedEntity).Column("SalesLeadProductId");
            Map(x => x.Description);
            References(x => x.Language).Column("LanguageId");
        }
    }

}
