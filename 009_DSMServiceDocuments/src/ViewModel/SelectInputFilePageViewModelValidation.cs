/*
 * Validation rule for the input-file page: it fails while SelectedServiceFile is null, so a queue
 * must be chosen to proceed.
 */
using DSMServiceDocuments.ViewModel;
using FluentValidation;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;


namespace DSMServiceDocuments.ViewModel
{
    public class SelectInputFilePageViewModelValidation : AbstractValidator<SelectInputFilePageViewModel>
    {
        private SelectInputFilePageViewModelValidation()
        {
            RuleFor(x => x.SelectedServiceFile)
                .NotNull();
        }
    }
}
