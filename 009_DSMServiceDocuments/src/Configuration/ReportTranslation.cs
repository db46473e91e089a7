/*
 * Pairs a report code and language with an optional translation file name.
 */
namespace DSMServiceDocuments.Configuration
{
    public struct ReportTranslation
    {
        public string ReportCode { get; set; }
        public string Language { get; set; }
        public string FileName { get; set; }
    }
}
