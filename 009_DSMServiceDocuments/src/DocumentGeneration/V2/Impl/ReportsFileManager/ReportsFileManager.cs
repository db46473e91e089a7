/*
 * Manages the folders and file copies for one service document's reports. The constructor fixes
 * three paths from the document name and the configured storage roots. InitializeFolders creates
 * them on disk, and CopyFileToReadableStorage copies a finished PDF into the readable folder under
 * a descriptive name.
 */
using System;
using System.IO;
using VALTEMEX.Core;
using VALTEMEX.Reporting.Core.ServiceDocuments;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl.ReportsFileManager
{
    public class ReportsFileManager : IReportsFileManager
    {
        private readonly IRequestValidator<CopyFileToReadableStorageRequest> _requestValidator;

        public ReportsFileManager(ServiceDocument serviceDocument,
            IRequestValidator<CopyFileToReadableStorageRequest> requestValidator)
        {
            if (serviceDocument == null)
            {
                throw new ArgumentNullException("serviceDocument");
            }

            _requestValidator = requestValidator;

            // With storage root R and document name N, the paths are R\N, the readable root with N
            // appended, and R\N\DataFiles. They are computed once here, so later configuration
            // changes do not affect this instance.
            StorageLocationPath = Path.Combine(ReportStorageConfiguration.ReportStorageLocationPath, serviceDocument.Name);
            ReadableStorageLocationPath = Path.Combine(ReportStorageConfiguration.ReadableReportStorageLocationPath, serviceDocument.Name);
            DataFileStorageLocationPath = Path.Combine(StorageLocationPath, "DataFiles");
        }

        public string StorageLocationPath { get; }
        public string ReadableStorageLocationPath { get; }
        public string DataFileStorageLocationPath { get; }

        public void InitializeFolders()
        {
            // CreateDirectory leaves existing folders untouched and creates missing parents, so
            // repeated calls are harmless.
            Directory.CreateDirectory(ReportStorageConfiguration.ReportStorageLocationPath);
            Directory.CreateDirectory(ReportStorageConfiguration.TempReportStorageFolderPath);
            Directory.CreateDirectory(StorageLocationPath);
            Directory.CreateDirectory(ReadableStorageLocationPath);

            Directory.CreateDirectory(DataFileStorageLocationPath);
        }

        public void CopyFileToReadableStorage(CopyFileToReadableStorageRequest request)
        {
            _requestValidator.ValidateRequest(request);

            // Example: id C1, serial S2, model M3 and customer Acme give "C1_S2_M3_Acme.pdf", and
            // invalid file-name characters are then stripped from the whole name.
            string fileName = (request.CertificateId + "_" + request.DeviceSerialNo + "_" +
                              request.DeviceModelName + "_" + request.CustomerName + ".pdf")
                              .RemoveInvalidFileNameCharacters();

            string destFileLocation = Path.Combine(ReadableStorageLocationPath, fileName);

            // An existing file of the same name is overwritten, so a repeat copy for the same
            // certificate, device and customer replaces the earlier PDF.
            File.Copy(request.SourceFilePath, destFileLocation, true);
        }
    }
}
