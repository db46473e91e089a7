/*
 * Validation rule for the report-type page: SelectedServiceDocument must not be null, so a
 * document type has to be chosen.
 */
using DSMServiceDocuments.ViewModel;
using FluentValidation;
using VALTEMEX.WPF.Core;

namespace DSMServiceDocuments.ViewModel
{
    public class SelectReportTypePageViewModelValidation : AbstractValidator<SelectReportTypePageViewModel>
    {
        private SelectReportTypePageViewModelValidation()
        {
            RuleFor(x => x.SelectedServiceDocument)
                .NotNull();
        }
    }
}
