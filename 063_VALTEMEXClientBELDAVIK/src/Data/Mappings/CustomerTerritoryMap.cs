/*
 * Maps CustomerTerritory rows keyed by CustomerTerritoryID, whose TerritoryID and CustomerID
 * columns load many-to-one references to a territory and a customer.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
  public class CustomerTerritoryMap : ClassMap<CustomerTerritory>
  {
    public CustomerTerritoryMap()
    {
      Id( x => x.Id ).Column( "CustomerTerritoryID" );

      References( x => x.Territory ).Column( "TerritoryID" );
      References( x => x.Customer ).Column( "CustomerID" );
    }
  }
}
