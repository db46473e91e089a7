/*
 * Defines the input for a preview of a queued service document. The validator requires the queue
 * entry and a non-empty temporary PDF path, and throws directly on a null request.
 * `IncludeSignature` is not checked.
 */
using FluentValidation;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace DSMServiceDocuments.DocumentGeneration.V2
{
    public class CreatePreviewRequest
    {
        public IServiceDocumentQueue ServiceDocumentQueue { get; set; }
        public string PdfTempPath { get; set; }
        public bool IncludeSignature { get; set; }
    }

    public class CreatePreviewRequestValidator : RequestValidator<CreatePreviewRequest>
    {
        public CreatePreviewRequestValidator()
        {
            RuleFor( x => x ).NotNull().OnAnyFailure( x => { throw new System.ArgumentException( "Request cannot be null" ); } );
            RuleFor( x => x.ServiceDocumentQueue ).NotNull();
            RuleFor( x => x.PdfTempPath ).NotEmpty();
        }
    }
}
