/*
 * Maps service bundles to EVNOVIK_ServiceBundle, keyed by ServiceBundleID, with Code read from a
 * same-named column.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ServiceBundleMap : ClassMap<ServiceBundle>
    {
        public ServiceBundleMap()
        {
            Table("EVNOVIK_ServiceBundle");
            Id(x => x.Id).Column("ServiceBundleID");
            Map(x => x.Code);
        }
    }
}
