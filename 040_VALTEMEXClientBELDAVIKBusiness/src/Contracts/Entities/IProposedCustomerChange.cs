/*
 * Declares a validatable record of replacement customer data, keyed by a customer ID. It holds up
 * to four name lines, five address lines, city, state or province, postal code, country, contact,
 * phone, and two separate e-mail strings.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    /// <summary>
    /// Interface to change the legal customer ownership.
    /// </summary>
    public interface IProposedCustomerChange : IEntity<IProposedCustomerChange>, IValidate
    {
        /// <summary>
        /// This is a non-nullable long, unlike the nullable ServerId on the other entities, so
        /// every proposal carries a customer ID value.
        /// </summary>
        long CustomerId
        {
            get; set;
        }

        string Name
        {
            get; set;
        }

        string Name2
        {
            get; set;
        }

        string Name3
        {
            get; set;
        }

        string Address
        {
            get; set;
        }

        string Address2
        {
            get; set;
        }

        string City
        {
            get; set;
        }

        string StateProvince
        {
            get; set;
        }

        string PostalCode
        {
            get; set;
        }

        string Country
        {
            get; set;
        }

        string Contact
        {
            get; set;
        }

        string Phone
        {
            get; set;
        }

        string Email
        {
            get; set;
        }

        bool RequestPermanentChange
        {
            get; set;
        }

        /// <summary>
        /// Name4 and Address3 through Address5 extend the earlier Name to Name3 and Address to
        /// Address2 fields. A full name therefore spans four lines and a full address spans five.
        /// </summary>
        string Name4
        {
            get;
            set;
        }

        string Address3
        {
            get;
            set;
        }

        string Address4
        {
            get;
            set;
        }

        string Address5
        {
            get;
            set;
        }

        string ServiceEmailAddress
        {
            get;
            set;
        }
    }
}
