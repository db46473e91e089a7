using System.Data;
using DSMServiceDocuments.CrystalReport;
using DSMServiceDocuments.Data;

namespace DSMServiceDocuments.LookUp
{
    /// <summary>
    /// The header and repeater data the DocGenerator's preview asks for, handed on to ServiceDocumentData and
    /// CrystalReportUtility.
    /// </summary>
    public static class ServiceDocumentPrinter
    {
        private const string DocGeneratorServiceTool = "DocGenerator";

        /// <summary>
        /// Fills the report header of <paramref name="serviceDocumentData"/> for a DocGenerator template.
        /// The rights management data is read again by LoadDataForReportHeader itself, so certData is not used.
        /// </summary>
        public static void LoadForReportHeader(ref ServiceDocumentData serviceDocumentData, string certData, string template, string version, string lang, string providerId)
        {
            serviceDocumentData.LoadDataForReportHeader(version, template, DocGeneratorServiceTool, null, providerId, lang);
        }

        public static DataSet BuildRepeaterDataSet()
        {
            return CrystalReportUtility.BuildRepeaterDataSet();
        }
    }
}
