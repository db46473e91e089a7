/*
 * Requires a barcode configuration's Type to be set, but only while the view model's CanEdit is
 * true.
 */
using FluentValidation;

namespace BELDAVIK.Devices.Features.Configurations
{
    public class BarcodeConfigViewModelValidator : AbstractValidator<BarcodeConfigViewModel>
    {
        public BarcodeConfigViewModelValidator()
        {
            RuleFor(x => x.Type)
            	.NotNull()
            	.When(x => x.CanEdit);
        }
    }
}
