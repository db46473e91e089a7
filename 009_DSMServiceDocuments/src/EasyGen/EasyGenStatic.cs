/*
 * Holds EasyGen settings: the tool name, file storage values read from app settings, and folders
 * under the user's local app-data path. They are writable static fields set once when the class is
 * first used.
 */
using DSMApplication.Service.V1;
using DSMApplication.Service.V1.Models;
using DSMUtilities;
using System.Configuration;
using System.IO;

namespace DSMServiceDocuments.EasyGen
{
    public class EasyGenStatic
    {
        public static string ServiceToolName = DSMUtilities.ServiceTools.EasyGen.ToString();
        /// <summary>
        /// AppSettings returns null for a missing key, so these stay null when the config file
        /// lacks them.
        /// </summary>
        public static string FileStorageUri = ConfigurationManager.AppSettings["EasyGenFileStorageUri"];
        public static string FileStorageSecret = ConfigurationManager.AppSettings["EasyGenFileStorageSecret"];
        public static string DevReportSourceFolder = StaticUtilities.LocalUserAppDataPath + @"\Config\ServiceDocuments\EasyGen";
        public static string DevelopmentDocumentGroup = "EasyGen DEV";
        public static string ReportResultFolder = StaticUtilities.LocalUserAppDataPath + @"\GeneratedDocuments\ServiceReports";

        //this is where the generated PDDFs live
        public static string ReportPDFFolder = StaticUtilities.LocalUserAppDataPath + @"\DSM\ServiceReports\EasyGen";

        /// <summary>
        /// For example, "CAL" gives ReportPDFFolder\CAL\DataFiles.
        /// </summary>
        public static string GetDataFilesFolder(string certType)
        {
            return Path.Combine(ReportPDFFolder, certType, "DataFiles");
        }
    }
}
