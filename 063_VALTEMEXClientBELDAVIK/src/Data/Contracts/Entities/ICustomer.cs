/*
 * Declares the customer entity contract: a nullable server id, a location number, numbered name
 * and address slots, contact details and a change flag, typed against itself through
 * IEntity<ICustomer>.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface ICustomer : IEntity<ICustomer>
    {
        /// <summary>
        /// Nullable, so a customer instance can exist with no server id value.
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
    }
}
