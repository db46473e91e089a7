/*
 * Maps per-language service bundle descriptions to EVNOVIK_ServiceBundleLocalization; each row
 * holds foreign keys to one Language and one ServiceBundle, and Description uses its property name
 * as column name.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ServiceBundleLocalizationMap : ClassMap<ServiceBundleLocalization>
    {
        public ServiceBundleLocalizationMap()
        {
            Table("EVNOVIK_ServiceBundleLocalization");
            Id(x => x.Id).Column("ServiceBundleLocalizationID");
            References(x => x.Language).Column("LanguageID");
            Map(x => x.Description);
            References(x => x.ServiceBundle).Column("ServiceBundleID");

        }
    }
}
