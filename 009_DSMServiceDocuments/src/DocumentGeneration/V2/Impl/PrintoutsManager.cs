/*
 * Runs document creation as a fixed three-step pipeline: prepare, generate, finish. `Prepare` gets
 * a file manager for the document, creates its folders and picks a generator keyed by the document
 * name. The generator then produces the report. `Finish` copies the resulting PDF to readable
 * storage, saves the queue record and raises a document-created event. The synchronous and
 * asynchronous entry points share `Prepare` and `Finish` and differ only in where generation runs.
 * If generation throws, `Finish` never runs, so nothing is copied, saved or announced. Nothing
 * here validates the request, and null members fail with null-reference errors in `Prepare` or
 * `Finish`.
 */
using DSMServiceDocuments.Data;
using DSMServiceDocuments.DocumentGeneration.V2.Impl.Generators;
using DSMServiceDocuments.DocumentGeneration.V2.Impl.ReportsFileManager;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Linq;
using System.Threading.Tasks;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl
{
    /// <summary>
    /// All dependencies are injected and kept for the object's lifetime. Each call builds its own
    /// file manager and generator, so calls do not share per-document state through fields.
    /// </summary>
    public class PrintoutsManager : IPrintoutsManager
    {
        private readonly IDocumentGeneratorFactory _documentGeneratorFactory;
        private readonly IServiceEventsManager _serviceEventsManager;
        private readonly IServiceDocumentQueueWriter _serviceDocumentQueueWriter;
        private readonly IReportsFileManagerFactory _reportsFileManagerFactory;

        public PrintoutsManager( IDocumentGeneratorFactory documentGeneratorFactory, IServiceEventsManager serviceEventsManager,
            IServiceDocumentQueueWriter serviceDocumentQueueWriter, IReportsFileManagerFactory reportsFileManagerFactory )
        {
            _documentGeneratorFactory = documentGeneratorFactory;
            _serviceEventsManager = serviceEventsManager;
            _serviceDocumentQueueWriter = serviceDocumentQueueWriter;
            _reportsFileManagerFactory = reportsFileManagerFactory;
        }

        public GenerateReportResult CreateNewDocument( CreateDocumentRequest request )
        {
            IReportsFileManager reportsFileManager;
            IDocumentGenerator generator;
            // Must run before generation, because the generator writes through this file manager
            // and relies on its folders existing.
            Prepare( request, out reportsFileManager, out generator );
            var generationResult = generator.GenerateReport( reportsFileManager, request );
            Finish( reportsFileManager, request, generationResult );
            return generationResult;
        }

        public async Task<GenerateReportResult> CreateNewDocumentAsync( CreateDocumentRequest request )
        {
            IDocumentGenerator generator;
            IReportsFileManager reportsFileManager;
            Prepare( request, out reportsFileManager, out generator );
            // Only generation is moved onto a task. `Prepare` runs before the await and `Finish`
            // after it, so a failure in either surfaces directly from this method.
            var generationResult = await Task.Factory.StartNew( () => generator.GenerateReport( reportsFileManager, request ) );
            Finish( reportsFileManager, request, generationResult );
            return generationResult;
        }

        private void Prepare( CreateDocumentRequest request, out IReportsFileManager reportsFileManager, out IDocumentGenerator generator )
        {
            reportsFileManager = _reportsFileManagerFactory.CreateReportsFileManager( request.ServiceDocument );
            reportsFileManager.InitializeFolders();
            // The generator is selected by `ServiceDocument.Name` as the certificate type,
            // together with the document data.
            generator = _documentGeneratorFactory.CreateGenerator( new CreateDocumentGeneratorParams
            {
                CertificateType = request.ServiceDocument.Name,
                DocumentData = request.ServiceDocumentData
            } );
        }

        /// <summary>
        /// Does its steps in a set order: copy the file, save the queue record, then raise the
        /// event. An exception in an earlier step skips the later ones.
        /// </summary>
        private void Finish( IReportsFileManager reportsFileManager, CreateDocumentRequest request, GenerateReportResult generationResult )
        {
            var copyRequest = new CopyFileToReadableStorageRequest
            {
                CertificateId = request.ServiceDocumentData.Header.CertificateID,
                DeviceSerialNo = string.IsNullOrEmpty( request.ServiceDocumentQueue.PrimaryDevice.SerialNumber ) ? request.ServiceDocumentQueue.PrimaryDevice.PrinterSerialNumber : request.ServiceDocumentQueue.PrimaryDevice.SerialNumber,
                DeviceModelName = request.ServiceDocumentQueue.PrimaryDevice.Model.Name,
                CustomerName = request.ServiceDocumentData.Customer.Name,
                SourceFilePath = generationResult.PdfPath
            };
            reportsFileManager.CopyFileToReadableStorage( copyRequest );
            _serviceDocumentQueueWriter.SaveServiceDocumentQueue( new SaveServiceDocumentQueueRequest
            {
                DocumentId = generationResult.DocumentName,
                DataFilePath = generationResult.DataFilePath,
                DocumentType = request.ServiceDocument.Name,
                PdfPath = generationResult.PdfPath,
                OriginalDataFilePath = generationResult.OriginalDataFilePath,
                OriginalServiceDocument = request.ServiceDocumentQueue
            } );
            // `Concat` is lazy, so the device list is only read when the event data is enumerated.
            // `SecondaryDevices` must be non-null by then, and the primary device comes last.
            _serviceEventsManager.CreateDocumentCreatedServiceEvent( new DocumentCreatedServiceEventData
            {
                DocumentId = generationResult.DocumentName,
                ServiceDocumentTitle = request.ServiceDocument.Title,
                Devices = request.ServiceDocumentQueue.SecondaryDevices.Concat( new[] { request.ServiceDocumentQueue.PrimaryDevice } )
            } );
        }
    }
}
