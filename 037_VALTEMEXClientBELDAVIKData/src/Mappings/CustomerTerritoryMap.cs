/*
 * Maps the CustomerTerritory entity to its table; each row links one customer to one territory
 * through two foreign keys.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class CustomerTerritoryMap : ClassMap<CustomerTerritory>
    {
        public CustomerTerritoryMap()
        {
            Id(x => x.Id).Column("CustomerTerritoryID");
            // A many-to-one reference, so the Territory entity is loaded by the TerritoryID column
            // value.
            References(x => x.Territory).Column("TerritoryID");
            References(x => x.Customer).Column("CustomerID");
        }
    }
}
