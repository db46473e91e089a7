/*
 * Maps Territory to the TerritoryID, ServiceProviderID and ServiceTerritory columns.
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

            // ServiceProvider is mapped with Map, not References, so it holds the
            // ServiceProviderID column value itself rather than a loaded entity.
            Map(x => x.ServiceProvider).Column("ServiceProviderID");
            Map(x => x.ServiceTerritory).Column("ServiceTerritory");
        }
    }
}
