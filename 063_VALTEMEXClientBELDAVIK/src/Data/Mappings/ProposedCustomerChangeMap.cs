/*
 * Maps ProposedCustomerChange, a record of customer name, address and contact fields plus change
 * flags, to its table. Properties whose names differ from their columns get an explicit Column, so
 * the Name and Address series map to CustomerName and StreetAddress columns. The other properties
 * use their property name as the column name.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
  public class ProposedCustomerChangeMap : ClassMap<ProposedCustomerChange>
  {
    public ProposedCustomerChangeMap()
    {
      Id( x => x.Id ).Column( "ProposedCustomerChangeID" );
      // CustomerId is mapped as a plain value column rather than a References mapping, so no
      // customer entity is loaded with the change.
      Map( x => x.CustomerId );
      Map( x => x.Name ).Column( "CustomerName" );
      Map( x => x.Name2 ).Column( "CustomerName2" );
      Map( x => x.Name3 ).Column( "CustomerName3" );
      Map( x => x.Address ).Column( "StreetAddress" );
      Map( x => x.Address2 ).Column( "StreetAddress2" );
      Map( x => x.City );
      Map( x => x.StateProvince );
      Map( x => x.PostalCode );
      Map( x => x.Country );
      Map( x => x.Contact );
      Map( x => x.Phone );
      Map( x => x.Email );
      Map( x => x.DataHasChanged );
      Map( x => x.RequestPermanentChange );
      Map( x => x.Address3 ).Column( "StreetAddress3" );
      Map( x => x.Address4 ).Column( "StreetAddress4" );
      Map( x => x.Address5 ).Column( "StreetAddress5" );
      Map( x => x.Name4 ).Column( "CustomerName4" );
      Map( x => x.ServiceEmailAddress );
    }
  }
}
