/*
 * Maps sales organizations to EVNOVIK_SalesOrg, keyed by SalesOrgID; every property except
 * ServiceProvider reads a column of the same name.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SalesOrgMap : ClassMap<SalesOrg>
    {
        public SalesOrgMap()
        {
            Table("EVNOVIK_SalesOrg");
            Id(x => x.Id).Column("SalesOrgID");
            // ServiceProvider is a plain value mapped from ServiceProviderID rather than a
            // References, so no related entity is loaded.
            Map(x => x.ServiceProvider).Column("ServiceProviderID");
            Map(x => x.Code);
            Map(x => x.Name);
            Map(x => x.CsaDoc);
            Map(x => x.CoverPageDoc);
            Map(x => x.SalesOrgCommonName);
            Map(x => x.ServiceProviderBusinessGroup);
            Map(x => x.Address);
        }
    }
}
