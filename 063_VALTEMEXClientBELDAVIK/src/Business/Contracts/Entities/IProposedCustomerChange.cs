using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// A proposed change to a customer's name and address, linked by the CustomerId number.
    /// </summary>
    public interface IProposedCustomerChange : IEntity<IProposedCustomerChange>, IValidate
    {
        /// <summary>
        /// Plain long, so a change always refers to a customer id.
        /// </summary>
        long CustomerId { get; set; }
        string Name { get; set; }  // company name 1
        string Name2 { get; set; }  // company name 2
        string Name3 { get; set; }  // company name 3
        string Address { get; set; }  // location address line 1
        string Address2 { get; set; }  // location address line 2
        string City { get; set; }  
        string StateProvince { get; set; }
        string PostalCode { get; set; } 
        string Country { get; set; }  
        string Contact { get; set; } 
        string Phone { get; set; }  
        string Email { get; set; }
        /// <summary>
        /// Separates a permanent change from one that is not permanent.
        /// </summary>
        bool RequestPermanentChange { get; set; }
        /// <summary>
        /// Name4 and Address3 to Address5 continue the numbered name and address lines above.
        /// </summary>
        string Name4 { get; set; }  // company name 4
        string Address3 { get; set; }  // location address line 3
        string Address4 { get; set; }  // location address line 4
        string Address5 { get; set; }  // location address line 5
        string ServiceEmailAddress { get; set; }  
    }
}
