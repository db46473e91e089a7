/*
 * Customer site record keyed by location number, with four name lines, five address lines, city,
 * region, postal code, a country string, contact details, a service email and an account site id.
 * A DataHasChanged flag records local edits.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface ICustomer : IEntity, IEntity<ICustomer>
    {
        /// <summary>
        /// Nullable long, so a customer can exist without a server id.
        /// </summary>
        long? ServerId { get; set; }
        string LocationNumber { get; set; }
        string Name { get; set; }
        string Name2 { get; set; }
        string Name3 { get; set; }
        string Address1 { get; set; }
        string Address2 { get; set; }
        string City { get; set; }
        string StateProvince { get; set; }
        string PostalCode { get; set; }
        string Country { get; set; }
        string Contact { get; set; }
        string Phone { get; set; }
        string Email { get; set; }
        bool DataHasChanged { get; set; }
        string Name4 { get; set; }
        string Address3 { get; set; }
        string Address4 { get; set; }
        string Address5 { get; set; }
        string ServiceEmailAddress { get; set; }
        string AccountSiteId { get; set; }
    }
}
