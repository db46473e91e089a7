/*
 * Declares a customer location: a location number, up to four name lines and five address lines,
 * city, state or province, postal code, country, contact details, a service email and an account
 * site id.
 */
using System;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the Customer entity.
    /// </summary>
    public interface ICustomer : IEntity<ICustomer>, IValidate
    {
        /// <summary>
        /// ServerId and ProposedCustomerChangeId are nullable longs, so either may be absent.
        /// </summary>
        long? ServerId { get; set; }
        string CustomerLocationNumber { get; set; }
        string Name { get; set; }
        /// <summary>
        /// Name2 and Name3 use System.String, which is the same type as string.
        /// </summary>
        String Name2 { get; set; }
        String Name3 { get; set; }
        string Address1 { get; set; }
        string Address2 { get; set; }
        string City { get; set; }
        string StateProvince { get; set; }
        string PostalCode { get; set; }
        string Country { get; set; }
        string Contact { get; set; }
        string Phone { get; set; }
        string Email { get; set; }
        string Name4 { get; set; }
        string Address3 { get; set; }
        string Address4 { get; set; }
        string Address5 { get; set; }
        string ServiceEmailAddress { get; set; }
        long? ProposedCustomerChangeId { get; set; }
        string AccountSiteId { get; set; }
    }
}
