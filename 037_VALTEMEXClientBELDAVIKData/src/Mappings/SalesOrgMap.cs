/*
 * Maps SalesOrg to the EVNOVIK_SalesOrg table with its code, names, document fields and address.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SalesOrgMap : ClassMap<SalesOrg>
    {
        public SalesOrgMap()
        {
            Table("EVNOVIK_SalesOrg");

            Id(x => x.Id).Column("SalesOrgID");
            // ServiceProvider is a plain value read from ServiceProviderID, not a References
            // association, so no related entity is loaded.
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
