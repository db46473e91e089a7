/*
 * Maps SalesLeadTypeLocalization rows, each storing one Description of a SalesLeadType in one
 * Language.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    using Entities;

    public class SalesLeadTypeLocalizationMap : FluentNHibernate.Mapping.ClassMap<SalesLeadTypeLocalization>
    {
        public SalesLeadTypeLocalizationMap()
        {
            Table("SalesLeadTypeLocalization");
            Id(x => x.Id).Column("SalesLeadTypeLocalizationId");
            // LocalizedEntity goes through the SalesLeadTypeId column, which links each text to
            // its lead type.
            References(x => x.LocalizedEntity).Column("SalesLeadTypeId");
            Map(x => x.Description);
            References(x => x.Language).Column("LanguageId");
        }
    }
}
