/*
 * Maps SalesLeadServiceTypeLocalization rows, each holding one Description of a
 * SalesLeadServiceType for one Language.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    using Entities;

    public class SalesLeadServiceTypeLocalizationMap : FluentNHibernate.Mapping.ClassMap<SalesLeadServiceTypeLocalization>
    {
        public SalesLeadServiceTypeLocalizationMap()
        {
            Table("SalesLeadServiceTypeLocalization");
            Id(x => x.Id).Column("SalesLeadServiceTypeLocalizationId");
            // The generic LocalizedEntity property is stored in SalesLeadServiceTypeId, the
            // foreign key to the service type.
            References(x => x.LocalizedEntity).Column("SalesLeadServiceTypeId");
            Map(x => x.Description);
            References(x => x.Language).Column("LanguageId");
        }
    }
}
