using System;
using System.Linq;
using BELDAVIK.Customers.Dto;
using DSMUtilities;
using ExpressMapper.Extensions;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;

namespace BELDAVIK.Customers.Mapping
{
    /// <summary>
    /// Converts between customer entities, proposed changes and CustomerDetails. Entities and proposed
    /// changes hold country and state descriptions; CustomerDetails holds their codes (see
    /// CustomerDetails.LocalizedCountry). A value with no reference entry is kept as it is.
    /// </summary>
    public static class CustomerMappingExtensions
    {
        public static CustomerDetails ToDetails(this ICustomer customer)
        {
            var details = customer.Map<ICustomer, CustomerDetails>();
            details.Country = CountryCode(customer.Country);
            details.StateProvince = StateCode(customer.StateProvince, customer.Country);
            return details;
        }

        /// <summary>
        /// The change does not carry the location number; the caller sets it. A change with no
        /// country keeps the customer's country.
        /// </summary>
        public static CustomerDetails ToDetails(this IProposedCustomerChange change, ICustomer customer)
        {
            var details = change.Map<IProposedCustomerChange, CustomerDetails>();
            details.Address1 = change.Address;
            var country = change.Country ?? customer.Country;
            details.Country = CountryCode(country);
            details.StateProvince = StateCode(change.StateProvince, country);
            return details;
        }

        /// <summary>
        /// Writes the details onto the given change, or onto a new one for the customer of the
        /// details' location number.
        /// </summary>
        public static IProposedCustomerChange ToProposedCustomerChange(this CustomerDetails details, ProposedCustomerChange change = null)
        {
            if (change == null)
            {
                var customer = Proxy.Current.Factory.CreateProxy<ICustomerProcess>().Call(x => x.GetCustomerByLocationNumber(details.CustomerLocationNumber));
                change = new ProposedCustomerChange { CustomerId = customer.EntityId.Id };
            }
            var customerId = change.CustomerId;
            details.Map(change);
            change.CustomerId = customerId;
            change.Address = details.Address1;
            change.Country = CountryDescription(details.Country);
            change.StateProvince = StateDescription(details.StateProvince, details.Country);
            return change;
        }

        public static string CountryDescription(string code)
        {
            return ReferenceData.Instance.Countries.FirstOrDefault(x => string.Equals(x.Code, code, StringComparison.OrdinalIgnoreCase))?.Description ?? code;
        }

        public static string StateDescription(string code, string countryCode)
        {
            return ReferenceData.Instance.StateProvinces.FirstOrDefault(x => string.Equals(x.Code, code, StringComparison.OrdinalIgnoreCase)
                       && string.Equals(x.Country.Code, countryCode, StringComparison.OrdinalIgnoreCase))?.Description ?? code;
        }

        private static string CountryCode(string description)
        {
            return ReferenceData.Instance.Countries.FirstOrDefault(x => string.Equals(x.Description, description, StringComparison.OrdinalIgnoreCase))?.Code ?? description ?? string.Empty;
        }

        private static string StateCode(string description, string countryDescription)
        {
            return ReferenceData.Instance.StateProvinces.FirstOrDefault(x => string.Equals(x.Description, description, StringComparison.OrdinalIgnoreCase)
                       && string.Equals(x.Country.Description, countryDescription, StringComparison.OrdinalIgnoreCase))?.Code ?? description ?? string.Empty;
        }
    }
}
