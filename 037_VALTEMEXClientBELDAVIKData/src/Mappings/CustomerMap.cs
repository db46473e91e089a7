/*
 * Maps the Customer entity to its table for Fluent NHibernate. The key goes to CustomerID. Every
 * other property maps to a column with the property's own name, unless a Column call gives a
 * different one.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class CustomerMap : ClassMap<Customer>
    {
        public CustomerMap()
        {
            // Without the Column call the key column would default to the property name Id. Every
            // map in this folder renames it to the entity name followed by ID.
            Id(x => x.Id).Column("CustomerID");

            Map(x => x.ServerId);
            // From here on, several property names differ from their column names. Renaming one of
            // these properties leaves it on the same column as long as its Column string stays
            // unchanged.
            Map(x => x.LocationNumber).Column("CustomerLocationNumber");
            Map(x => x.Name).Column("CustomerName");
            Map(x => x.Name2).Column("CustomerName2");
            Map(x => x.Name3).Column("CustomerName3");
            // The AddressN properties map to StreetAddressN columns, so the number suffix must
            // match on both sides.
            Map(x => x.Address1).Column("StreetAddress1");
            Map(x => x.Address2).Column("StreetAddress2");
            Map(x => x.City);
            Map(x => x.StateProvince);
            Map(x => x.PostalCode);
            Map(x => x.Country);
            Map(x => x.Contact);
            Map(x => x.Phone);
            Map(x => x.Email);
            Map(x => x.DataHasChanged);
            Map(x => x.Address3).Column("StreetAddress3");
            Map(x => x.Address4).Column("StreetAddress4");
            Map(x => x.Address5).Column("StreetAddress5");
            Map(x => x.Name4).Column("CustomerName4");
            Map(x => x.ServiceEmailAddress);
            Map(x => x.AccountSiteId);
        }
    }
}
