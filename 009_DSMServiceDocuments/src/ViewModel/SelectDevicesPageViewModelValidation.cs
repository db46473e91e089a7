/*
 * FluentValidation rules for the device selection page: a non-null Devices collection must hold at
 * least one item, while null passes.
 */
using DSMServiceDocuments.ViewModel;
using FluentValidation;


namespace DSMServiceDocuments.ViewModel
{
    public class SelectDevicesPageViewModelValidation : AbstractValidator<SelectDevicesPageViewModel>
    {
        private SelectDevicesPageViewModelValidation()
        {
            RuleFor(x => x.Devices)
                .Must(x => x.Count > 0).When(x => x.Devices != null);
        }
    }
}
