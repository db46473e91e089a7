/*
 * Carries IBase search criteria: customer name and id, SerialNumber, AssestNumber and the
 * IsCustomerSearch flag.
 */
namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels
{
    public class FilterDto
    {
        public string CustomerName { get; set; }
        public string CustomerId { get; set; }
        public string SerialNumber { get; set; }
        public string AssestNumber { get; set; }
        public bool IsCustomerSearch { get; set; }
    }
}
