/*
 * Builds the folder paths under the user's local application data where generated service reports
 * are stored, with one subfolder per report type. The static roots are fixed when the type loads,
 * and the instance paths append ReportType. For "CalCert", data files go to
 * ...\DSM\ServiceReports\CalCert\DataFiles.
 */
using System.IO;
using DSMUtilities;

namespace DSMServiceDocuments.DocumentGeneration
{
    public class ReportStorageConfiguration
    {
        public static readonly string ReadableReportStorageLocationPath = Path.Combine(StaticUtilities.LocalUserAppDataPath, "GeneratedDocuments", "ServiceReports");

        public static readonly string ReportStorageLocationPath = Path.Combine(StaticUtilities.LocalUserAppDataPath, "DSM", "ServiceReports");
        public static readonly string TempReportStorageFolderPath = Path.Combine(ReportStorageLocationPath, "Temp");

        public ReportStorageConfiguration(string reportType)
        {
            ReportType = reportType;
        }

        public string ReportType { get; }

        public string ServiceDocumentDataFileStorageLocationPath => Path.Combine(ServiceDocumentStorageLocationPath, "DataFiles");

        public string ServiceDocumentReadableStorageLocationPath => Path.Combine(ReadableReportStorageLocationPath, ReportType);

        public string ServiceDocumentStorageLocationPath => Path.Combine(ReportStorageLocationPath, ReportType);
    }
}
