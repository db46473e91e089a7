/*
 * Holds one row of a customer search. The selector replaces StateProvince with a localized
 * description when reference data has a match, and raises CustomerSelected from CustomerLocationNo
 * and CustomerName.
 */
namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels.Impl
{
    public class IBaseCustomerDto
    {
        public int CustomerId { get; set; }

        public string CustomerLocationNo { get; set; }

        public string CustomerName { get; set; }

        public string StreetAddress { get; set; }

        public string StreetAddress2 { get; set; }

        public string City { get; set; }

        public string StateProvince { get; set; }

        public string PostalCode { get; set; }
    }
}
