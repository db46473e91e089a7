/*
 * Maps per-language descriptions to SalesLeadServiceTypeLocalization, keyed by
 * SalesLeadServiceTypeLocalizationId.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SalesLeadServiceTypeLocalizationMap : ClassMap<SalesLeadServiceTypeLocalization>
    {
        public SalesLeadServiceTypeLocalizationMap()
        {
            Table("SalesLeadServiceTypeLocalization");
            Id(x => x.Id).Column("SalesLeadServiceTypeLocalizationId");
            // References map as many-to-one, so the SalesLeadServiceTypeId and LanguageId columns
            // hold the foreign keys of the referenced entities.
            References(x => x.LocalizedEntity).Column("SalesLeadServiceTypeId");
            Map(x => x.Description);
            References(x => x.Language).Column("LanguageId");
        }
    }

}
