/*
 * Maps customer data in both directions between the assignment header customer, CustomerDetails,
 * the Customer entity and proposed customer changes, and wraps those maps in extension methods
 * that call the static Mapper. Country and state/province are held as descriptions on the entity
 * and change side and as codes on CustomerDetails. They are converted by looking them up in
 * ReferenceData.Instance. The maps in this profile must be registered with Mapper before any
 * extension method runs. For a proposed change, the entity is mapped first and the change is then
 * laid over that same details object.
 */
using System;
using System.Linq;
using AutoMapper;
using BELDAVIK.Core.Extensions;
using BELDAVIK.Customers.Dto;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core.ServiceAssignmentSerialization;
using BELDAVIK.Customers;

namespace BELDAVIK.EVNOVIK.Mapping
{
    /// <summary>
    /// The header customer stores its updated flag as a "Y"/"N" string. Only an exact "Y" reads as
    /// true, so "N", "y" or "" all map to false.
    /// </summary>
    public class CustomerMappingProfile : Profile
    {
        private const string TrueFlag = "Y";
        private const string FalseFlag = "N";

        /// <summary>
        /// String destinations in most maps get string.Empty in place of null. The change map works
        /// differently: its condition skips any member whose resolved value is null, so the overlay
        /// replaces only the fields the change supplies. CustomerLocationNumber keeps the value
        /// already in the destination. A state matches only when its description and its country's
        /// description both equal the source's. An empty state maps to string.Empty, except in
        /// details-to-entity, where it maps to null. In the change map, a state given with a null
        /// Country resolves to null, so the state is skipped there.
        /// </summary>
        public CustomerMappingProfile()
        {
            // CSA Customer to Customer Details
            CreateMap<CSAAssignment_headerCustomer, CustomerDetails>()
                .IgnoreUnmappedProperties()
                .ForMember(dest => dest.CustomerLocationNumber, opts => opts.MapFrom(src => src.customerId))
                .ForMember(dest => dest.Updated, opts => opts.MapFrom(src => src.updated.Equals(TrueFlag)))
                .ForMember(dest => dest.ServiceEmailAddress, opts => opts.MapFrom(src => src.email))
                .ForMember(dest => dest.Address1, opts => opts.MapFrom(src => src.address))
                .ForMember(dest => dest.StateProvince, opts => opts.MapFrom(src => src.state))
                .ForAllMembers(opts => { if ((opts.DestinationMember as System.Reflection.PropertyInfo)?.PropertyType == typeof(string)) opts.NullSubstitute(string.Empty); });

            // Customer Details to CSA Customer
            CreateMap<CustomerDetails, CSAAssignment_headerCustomer>()
                .IgnoreUnmappedProperties()
                .ForMember(dest => dest.customerId, opts => opts.MapFrom(src => src.CustomerLocationNumber))
                .ForMember(dest => dest.updated, opts => opts.MapFrom(src => src.Updated ? TrueFlag : FalseFlag))
                .ForMember(dest => dest.email, opts => opts.MapFrom(src => src.ServiceEmailAddress))
                .ForMember(dest => dest.address, opts => opts.MapFrom(src => src.Address1))
                .ForMember(dest => dest.state, opts => opts.MapFrom(src => src.StateProvince))
                .ForAllMembers(opts => { if ((opts.DestinationMember as System.Reflection.PropertyInfo)?.PropertyType == typeof(string)) opts.NullSubstitute(string.Empty); });

            // Customer Entity to Customer Details
            CreateMap<Customer, CustomerDetails>()
                .IgnoreUnmappedProperties()
                .ForMember(dest => dest.Country,
                    opts => opts.MapFrom(src => ReferenceData.Instance.Countries.FirstOrDefault(x => x.Description.Equals(src.Country, StringComparison.OrdinalIgnoreCase)).Code))
                .ForMember(dest => dest.StateProvince,
                    opts => opts.MapFrom(src => !string.IsNullOrEmpty(src.StateProvince) ? ReferenceData.Instance.StateProvinces.FirstOrDefault(x => x.Description.Equals(src.StateProvince, StringComparison.OrdinalIgnoreCase) && x.Country.Description.Equals(src.Country, StringComparison.OrdinalIgnoreCase)).Code : string.Empty))
                .ForAllMembers(opts => { if ((opts.DestinationMember as System.Reflection.PropertyInfo)?.PropertyType == typeof(string)) opts.NullSubstitute(string.Empty); });

            // Customer Change to Customer Details
            CreateMap<IProposedCustomerChange, CustomerDetails>()
                .IgnoreUnmappedProperties()
                .ForMember(dest => dest.CustomerLocationNumber, opts => opts.UseDestinationValue())
                .ForMember(dest => dest.Country,
                    opt => opt.MapFrom(src => ReferenceData.Instance.Countries.FirstOrDefault(x => x.Description.Equals(src.Country, StringComparison.OrdinalIgnoreCase)).Code))
                .ForMember(dest => dest.StateProvince,
                    opts => opts.MapFrom(src => !string.IsNullOrEmpty(src.StateProvince) ? (src.Country == null ? null : ReferenceData.Instance.StateProvinces.FirstOrDefault(x => x.Description.Equals(src.StateProvince, StringComparison.OrdinalIgnoreCase) && x.Country.Description.Equals(src.Country, StringComparison.OrdinalIgnoreCase)).Code) : string.Empty))
                .ForMember(dest => dest.Address1, opts => opts.MapFrom(src => src.Address))
                .ForAllMembers(opts => opts.Condition((src, dest, srcMember) => srcMember != null));

            // Customer Details to Customer Entity
            CreateMap<CustomerDetails, Customer>()
                .IgnoreUnmappedProperties()
                .ForMember(dest => dest.Country,
                    opts => opts.MapFrom(src => ReferenceData.Instance.Countries.FirstOrDefault(x => x.Code.Equals(src.Country, StringComparison.OrdinalIgnoreCase)).Description))
                .ForMember(dest => dest.StateProvince,
                    opts => opts.MapFrom(src => !string.IsNullOrEmpty(src.StateProvince) ? ReferenceData.Instance.StateProvinces.FirstOrDefault(x => x.Code.Equals(src.StateProvince, StringComparison.OrdinalIgnoreCase) && x.Country.Code.Equals(src.Country, StringComparison.OrdinalIgnoreCase)).Description : null))
                .ForAllMembers(opts => { if ((opts.DestinationMember as System.Reflection.PropertyInfo)?.PropertyType == typeof(string)) opts.NullSubstitute(string.Empty); });
        }
    }

    /// <summary>
    /// Entry points for the maps above. They use the static Mapper, so they depend on this profile
    /// already being configured.
    /// </summary>
    public static class CustomerMappingExtensions
    {
        /// <summary>
        /// Builds details from the entity and, if a change is given, applies the non-null fields of
        /// that change on top.
        /// </summary>
        public static CustomerDetails ToCustomerDetails(this Customer customer, IProposedCustomerChange change = null)
        {
            var details = Mapper.Map<Customer, CustomerDetails>(customer);
            if (change != null)
            {
                // Maps into the existing details, so fields absent from the change keep the
                // entity's values.
                details = Mapper.Map(change, details);
                // A state change with no country change is skipped by the map. It is resolved here
                // against the entity's current country description instead.
                if (change.Country == null && !string.IsNullOrEmpty(change.StateProvince))
                {
                    details.StateProvince = ReferenceData.Instance.StateProvinces.FirstOrDefault(x => x.Description.Equals(change.StateProvince, StringComparison.OrdinalIgnoreCase) && x.Country.Description.Equals(customer.Country, StringComparison.OrdinalIgnoreCase)).Code;
                }
            }
            return details;
        }

        /// <summary>
        /// Converts codes back to descriptions on the entity.
        /// </summary>
        public static ICustomer ToCustomer(this CustomerDetails details)
        {
            return Mapper.Map<CustomerDetails, Customer>(details);
        }

        /// <summary>
        /// Uses the same map as ToCsaCustomer and returns the header customer shape despite its
        /// name.
        /// </summary>
        public static CSAAssignment_headerCustomer ToCustomerDetails(this CustomerDetails details)
        {
            return Mapper.Map<CustomerDetails, CSAAssignment_headerCustomer>(details);
        }

        public static CSAAssignment_headerCustomer ToCsaCustomer(this CustomerDetails details)
        {
            return Mapper.Map<CustomerDetails, CSAAssignment_headerCustomer>(details);
        }
    }
}
