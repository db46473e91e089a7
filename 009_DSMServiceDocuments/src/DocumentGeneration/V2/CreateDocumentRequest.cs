/*
 * Defines the input for creating one service document and the rules it must pass. The validator
 * throws `ArgumentException` for a null request. Otherwise it requires the document, its data, the
 * queue entry, the configuration and a non-empty selected language.
 * `RequestValidator.ValidateRequest` then joins any failures into one `ArgumentException`.
 */
using DSMServiceDocuments.Configuration;
using DSMServiceDocuments.Data;
using FluentValidation;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Reporting.Core.ServiceDocuments;

namespace DSMServiceDocuments.DocumentGeneration.V2
{
    public class CreateDocumentRequest
    {
        public ServiceDocument ServiceDocument { get; set; }
        public ServiceDocumentData ServiceDocumentData { get; set; }
        public IServiceDocumentQueue ServiceDocumentQueue { get; set; }
        public ServiceDocumentConfiguration ServiceDocumentConfiguration { get; set; }
        public string SelectedLanguage { get; set; }
        public bool ShowPrintDialog { get; set; }
    }

    public class CreateDocumentRequestValidator : RequestValidator<CreateDocumentRequest>
    {
        public CreateDocumentRequestValidator()
        {
            // The rule on the whole object throws at once instead of adding an entry to the error
            // list, so a null request fails before any member rule is reported.
            RuleFor( x => x ).NotNull().OnAnyFailure( x => { throw new System.ArgumentException( "Request cannot be null" ); } );
            RuleFor( x => x.ServiceDocument ).NotNull();
            RuleFor( x => x.ServiceDocumentData ).NotNull();
            RuleFor( x => x.ServiceDocumentQueue ).NotNull();
            RuleFor( x => x.ServiceDocumentConfiguration ).NotNull();
            // `NotEmpty` rejects null, empty and whitespace-only strings, not only null.
            RuleFor( x => x.SelectedLanguage ).NotEmpty();
        }
    }
}
