/*
 * Applies the CustomerValidation rules to CustomerViewModel without adding rules of its own.
 */
namespace BELDAVIK.Customers.Legacy.Features.Edit
{
    public class CustomerViewModelValidation : CustomerValidation<CustomerViewModel>
    {
    }
}
