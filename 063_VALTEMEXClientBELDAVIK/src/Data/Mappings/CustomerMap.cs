/*
 * Maps the Customer entity for FluentNHibernate: the key and several name and address properties
 * get explicitly named columns, and the rest keep their property names.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class CustomerMap : ClassMap<Customer>
    {
        public CustomerMap()
        {
            // CustomerID is the primary key column. Properties mapped with Map and no Column call,
            // such as ServerId or City, use the property name as the column name.
            Id(x => x.Id).Column("CustomerID");
            Map(x => x.ServerId);
            Map(x => x.LocationNumber).Column("CustomerLocationNumber");
            Map(x => x.Name).Column("CustomerName");
            Map(x => x.Name2).Column("CustomerName2");
            Map(x => x.Name3).Column("CustomerName3");
            // Address1 to Address5 map to StreetAddress columns, and Name to Name4 map to
            // CustomerName columns.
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
        }
    }
}
