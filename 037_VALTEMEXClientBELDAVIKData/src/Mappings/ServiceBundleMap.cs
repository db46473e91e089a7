/*
 * Maps ServiceBundle to EVNOVIK_ServiceBundle with only an id and a code; this map declares no
 * localization collection.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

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
