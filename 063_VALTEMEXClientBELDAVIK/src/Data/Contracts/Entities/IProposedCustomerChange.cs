/*
 * Holds proposed edits to a customer's name, address and contact fields, with a change flag and a
 * permanent-change request flag.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IProposedCustomerChange : IEntity, IEntity<IProposedCustomerChange>
    {
        /// <summary>
        /// A plain long, not an ICustomer reference as IDevice uses, so the link is held by value
        /// rather than by object.
        /// </summary>
        long CustomerId { get; set; }
        string Name { get; set; }
        string Name2 { get; set; }
        string Name3 { get; set; }
        /// <summary>
        /// Named Address here where ICustomer uses Address1.
        /// </summary>
        string Address { get; set; }
        string Address2 { get; set; }
        string City { get; set; }
        string StateProvince { get; set; }
        string PostalCode { get; set; }
        string Country { get; set; }
        string Contact { get; set; }
        string Phone { get; set; }
        string Email { get; set; }
        bool DataHasChanged { get; set; }
        bool RequestPermanentChange { get; set; }
        string Name4 { get; set; }
        string Address3 { get; set; }
        string Address4 { get; set; }
        string Address5 { get; set; }
        string ServiceEmailAddress { get; set; }
    }
}
