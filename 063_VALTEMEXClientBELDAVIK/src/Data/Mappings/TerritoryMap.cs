/*
 * Maps Territory to the database with TerritoryID as its key.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class TerritoryMap : ClassMap<Territory>
    {
        public TerritoryMap()
        {
            Id(x => x.Id).Column("TerritoryID");
            // ServiceProvider is mapped as a plain value in the ServiceProviderID column, not as a
            // reference to another entity.
            Map(x => x.ServiceProvider).Column("ServiceProviderID");
            Map(x => x.ServiceTerritory).Column("ServiceTerritory");
        }
    }
}
