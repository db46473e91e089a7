namespace BELDAVIK.Customers.Legacy.Features
{
    using BELDAVIK.Customers.Legacy.Features.List;

    /// <summary>
    /// The customer tab of the main window: the customer search list, open for writing, with no
    /// customer preselected.
    /// </summary>
    public class CustomerTabViewModel : CustomerListViewModel
    {
        public CustomerTabViewModel()
            : base(null, true)
        {
        }
    }
}
