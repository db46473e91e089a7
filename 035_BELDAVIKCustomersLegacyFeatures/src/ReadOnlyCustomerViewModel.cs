namespace BELDAVIK.Customers.Legacy.Features
{
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

    /// <summary>
    /// Read-only view of a customer, as the service document queue shows its primary customer.
    /// </summary>
    public class ReadOnlyCustomerViewModel
    {
        private readonly ICustomer _customer;

        public ReadOnlyCustomerViewModel(ICustomer customer)
        {
            _customer = customer;
        }

        /// <summary>
        /// Empty when there is no customer, so callers can match on it without a null check.
        /// </summary>
        public string Name => _customer?.Name ?? string.Empty;

        public string Country => _customer?.Country;

        public string StateProvince => _customer?.StateProvince;
    }
}
