/*
 * Maps ProposedCustomerChange rows, which hold a full copy of customer name, address and contact
 * fields, plus flags for whether data changed and whether the change should be made permanent.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ProposedCustomerChangeMap : ClassMap<ProposedCustomerChange>
    {
        public ProposedCustomerChangeMap()
        {
            Id(x => x.Id).Column("ProposedCustomerChangeID");
            // CustomerId is stored as a plain value, not a Customer reference, so loading a row
            // does no join or lookup of the customer.
            Map(x => x.CustomerId);
            Map(x => x.Name).Column("CustomerName");
            Map(x => x.Name2).Column("CustomerName2");
            Map(x => x.Name3).Column("CustomerName3");
            // Name and address properties map to the CustomerName and StreetAddress columns;
            // properties without a Column call use the property name as the column name.
            Map(x => x.Address).Column("StreetAddress");
            Map(x => x.Address2).Column("StreetAddress2");
            Map(x => x.City);
            Map(x => x.StateProvince);
            Map(x => x.PostalCode);
            Map(x => x.Country);
            Map(x => x.Contact);
            Map(x => x.Phone);
            Map(x => x.Email);
            Map(x => x.DataHasChanged);
            Map(x => x.RequestPermanentChange);
            Map(x => x.Address3).Column("StreetAddress3");
            Map(x => x.Address4).Column("StreetAddress4");
            Map(x => x.Address5).Column("StreetAddress5");
            Map(x => x.Name4).Column("CustomerName4");
            Map(x => x.ServiceEmailAddress);
        }
    }
}
