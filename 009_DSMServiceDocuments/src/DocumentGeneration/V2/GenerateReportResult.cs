/*
 * Carries what report generation produced: the PDF path, the document name and two data file
 * paths.
 */
namespace DSMServiceDocuments.DocumentGeneration.V2 {
    public class GenerateReportResult {

        public string PdfPath { get; set; }
        public string DocumentName { get; set; }
        public string DataFilePath { get; set; }
        public string OriginalDataFilePath { get; set; }
    }
}
