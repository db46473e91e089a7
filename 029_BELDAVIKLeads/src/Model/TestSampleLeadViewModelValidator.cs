/*
 * FluentValidation rules for the test-sample view model: quantity and type are always required,
 * material only while IsMaterialEnabled (a non-ball type), size only while IsMaterialSizeEnabled,
 * and both yes/no answers always.
 */
using BELDAVIK.WPF.Core.Common;
using FluentValidation;

namespace BELDAVIK.Leads.Model
{
    public class TestSampleLeadViewModelValidator : AbstractValidator<TestSampleLeadViewModel>
    {
        public TestSampleLeadViewModelValidator()
        {
            // Each message text is looked up through TranslationDictionary once, when the
            // validator is constructed.
            RuleFor(x => x.Quantity).NotNull().WithMessage(TranslationDictionary.GetText("EVNOVIK_LEAD_TESTSAMPLE_SAMPLE_REQUEST_FIELD_QUANTITY_ERRORMESSAGE"));
            RuleFor(x => x.SelectedType).NotNull().WithMessage(TranslationDictionary.GetText("EVNOVIK_LEAD_TESTSAMPLE_SAMPLE_REQUEST_FIELD_TYPE_ERRORMESSAGE"));
            RuleFor(x => x.SelectedMaterial).NotNull().When(vm => vm.IsMaterialEnabled)
                .WithMessage(TranslationDictionary.GetText("EVNOVIK_LEAD_TESTSAMPLE_SAMPLE_REQUEST_FIELD_MATERIAL_ERRORMESSAGE"));
            // NotEmpty fails on default(KeyValuePair<int, string>), which equals the blank first
            // entry of each option list, so choosing that entry counts as no selection.
            RuleFor(x => x.SelectedMaterialSize).NotEmpty().When(vm => vm.IsMaterialSizeEnabled)
                .WithMessage(TranslationDictionary.GetText("EVNOVIK_LEAD_TESTSAMPLE_SAMPLE_REQUEST_FIELD_MATERIALSIZE_ERRORMESSAGE"));
            RuleFor(x => x.SelectedIPAC).NotEmpty()
                .WithMessage(TranslationDictionary.GetText("EVNOVIK_LEAD_TESTSAMPLE_SAMPLE_REQUEST_FIELD_IPAC_ERRORMESSAGE"));
            RuleFor(x => x.SelectedCertified).NotEmpty()
                .WithMessage(TranslationDictionary.GetText("EVNOVIK_LEAD_TESTSAMPLE_SAMPLE_REQUEST_FIELD_CERTIFIED_ERRORMESSAGE"));
        }
    }
}
