/*
 * Maps per-language descriptions of a service bundle. Each EVNOVIK_ServiceBundleLocalization row
 * references one ServiceBundle and one Language and holds the description text.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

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
