using DocGenerator.Core.ViewModels.Templates;
using FluentValidation;

namespace DocGenerator.Core.ViewModels.DocGeneratorControls
{
    /// <summary>
    /// A required signature needs an image unless it is to be signed on the printout.
    /// </summary>
    public class DocGeneratorSignatureCaptureViewModelValidator : DocGeneratorControlValidator<DocGeneratorSignatureCaptureViewModel>
    {
        public DocGeneratorSignatureCaptureViewModelValidator()
        {
            When(x => x.Required && !x.CaptureSignatureOnPrintout, () =>
            {
                RuleFor(x => x.SignatureImage).NotNull().WithMessage("{0}", x => x.RequiredFieldMessage);
            });
        }
    }
}
