/*
 * Maps SalesLeadProductLocalization rows, each giving one Description of a SalesLeadProduct in one
 * Language.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    using Entities;

    public class SalesLeadProductLocalizationMap : FluentNHibernate.Mapping.ClassMap<SalesLeadProductLocalization>
    {
        public SalesLeadProductLocalizationMap()
        {
            Table("SalesLeadProductLocalization");
            Id(x => x.Id).Column("SalesLeadProductLocalizationId");
            // LocalizedEntity is the shared property name; its SalesLeadProductId column ties the
            // row to the product.
            References(x => x.LocalizedEntity).Column("SalesLeadProductId");
            Map(x => x.Description);
            References(x => x.Language).Column("LanguageId");
        }
    }
}
