/*
 * Names and renders service documents. Names combine the upper-cased user name, a three-digit
 * counter kept encrypted in counter.dat, the date and the report type. Rendering reads the
 * document language from the data XML and looks the document type up in the master configuration,
 * which reconciles the config files as a side effect. It then works out the template, translation
 * folder and optional schema paths under either the DocGenerator or the regular config folder.
 * Finally it builds the report data set, merges the repeater and signature data, blanks signature
 * values when they are hidden, and exports the Crystal report to PDF.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using ClientUtilities;
using CrystalDecisions.CrystalReports.Engine;
using DSMServiceDocuments.Configuration;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Reporting.Core.CrystalReports;
using Utilities = DSMUtilities.Utilities;

namespace DSMServiceDocuments.CrystalReport
{
    /// <summary>
    /// Encapsulates functionality generate ServiceDocument report.
    /// </summary>
    public static class ServiceDocumentReportGenerator
    {
        /// <summary>
        /// Builds a unique document name in the form USER-counter-MMddyy-reportType
        /// </summary>
        /// <param name="reportType"></param>
        /// <returns></returns>
        public static string GetNextUniqueDocumentName(string reportType)
        {
            string uniqueName = "";

            uniqueName = Utilities.ConfigurationData.UserName.ToUpper() + "-";
            int count = GetNextCounterValue();
            // Pads to three digits: 7 becomes "007", 42 becomes "042", and 123 stays as it is.
            if (count < 10)
                uniqueName += "00";
            else if (count < 100)
                uniqueName += "0";
            //Counter 001
            uniqueName = uniqueName + count.ToString() + "-";
            //Date MMddyy
            DateTime now = DateTime.Now;
            // The date part uses the local clock in MMddyy form; reportType is appended unchanged.
            uniqueName = uniqueName + now.ToString("MMddyy") + "-" + reportType;

            return uniqueName;
        }


        /// <summary>
        /// A missing file, empty text, or a value that fails to decrypt or parse all start from 0,
        /// so the first value returned is 1.
        /// </summary>
        private static int GetNextCounterValue()
        {
            int count = 0;
            string path = StaticUtilities.LocalUserAppDataConfigPath + "\\" + "counter.dat";
            if (File.Exists(path))
            {
                string countFromFile = File.ReadAllText(path);
                if (countFromFile != "")
                {
                    try
                    {
                        countFromFile = Encryption.Decrypt(countFromFile);
                        count = Convert.ToInt32(countFromFile);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            count = count + 1;

            // After 999 the counter wraps to 1, which keeps it at three digits; 0 is never
            // returned.
            if (count > 999)
                count = 1;

            // Written back before returning, so each call uses up a number whether or not the name
            // is kept.
            File.WriteAllText(path, Encryption.Encrypt(Convert.ToString(count)));
            return count;
        }

        /// <summary>
        /// Reads three pairs of Vehicle Scale Settings attributes for the logged-in user. The first
        /// pair whose language attribute equals reportLanguage (case-sensitive) supplies its
        /// procedure text under the TranslatedProcedureStatement key. For example, if Setting11.1
        /// matches, Setting11.2 is used and Setting12 is never read.
        /// </summary>
        private static void GetVscaProcedures(ref Dictionary<string, string> additionalTranslations, string reportLanguage)
        {
            string currLoggedUser = Utilities.ConfigurationData.UserName;

            Dictionary<string, string> settingsToLookAt = new Dictionary<string, string>();

            settingsToLookAt.Add("Setting10.1", "Setting10.2");
            settingsToLookAt.Add("Setting11.1", "Setting11.2");
            settingsToLookAt.Add("Setting12.1", "Setting12.2");

            foreach (var setting in settingsToLookAt)
            {
                var lang = Utilities.GetViewAttributeFromDrm(currLoggedUser, DSMUtilities.ServiceTools.DSM, "Vehicle Scale Settings", setting.Key);
                var prc = Utilities.GetViewAttributeFromDrm(currLoggedUser, DSMUtilities.ServiceTools.DSM, "Vehicle Scale Settings", setting.Value);

                if (!String.IsNullOrWhiteSpace(lang) && !String.IsNullOrEmpty(setting.Value) && lang.Equals(reportLanguage))
                {
                    additionalTranslations.Add("Translate[TranslatedProcedureStatement]", prc);
                    // Returning after the first match also keeps Dictionary.Add from throwing on a
                    // second add of the same key.
                    return;
                }
            }
        }

        public static void GenerateReportFromDataFile(IServiceDocumentQueue serviceDocument, bool displaySignature, string outputFileName)
        {
            string reportLanguage = "";
            using (StreamReader reader = new StreamReader(serviceDocument.DataFilePath))
            {
                XmlDocument xml = new XmlDocument();
                xml.InnerXml = reader.ReadToEnd();
                string path = "//DocumentLanguage";
                // Takes the text of the first DocumentLanguage node. Repeated equal values
                // collapse, and no such node gives a null language.
                reportLanguage = xml.SelectNodes(path)
                    .Cast<XmlNode>()
                    .Select(node => node.InnerText)
                    .Distinct()
                    .FirstOrDefault();
            }

            GenerateReportFromDataFile(serviceDocument, displaySignature, outputFileName, reportLanguage);
        }

        public static void GenerateReportFromDataFile(IServiceDocumentQueue serviceDocument, bool displaySignature, string outputFileName, string reportLanguage)
        {
            //read from the master configuration using the service document system name
            var svcDoctype = serviceDocument.ServiceDocumentType.SystemName;
            // The indexer takes the document type's system name; reading MasterConfiguration
            // reconciles the config files again first.
            var documentConfig = ServiceDocumentConfigMgr.MasterConfiguration[svcDoctype];
            // Documents from the DocGenerator tool take their configuration and templates from the
            // DocGenerator folder and are rendered by the DocGenerator report builder below.
            bool isocgeneratorSourceFile = serviceDocument.ServiceTool.Name.Equals("DocGenerator");
            ServiceDocumentConfiguration serviceDocumentConfiguration = new ServiceDocumentConfiguration(serviceDocument, documentConfig.Configuration.MasterFileName, DSMServiceDocuments.ViewModel.ServiceDocumentWizardViewModel.GetServiceDocumentConfigDirectory(svcDoctype, isocgeneratorSourceFile), documentConfig.Name);
            string serviceDocMasterPath = isocgeneratorSourceFile ? ServiceDocumentsCommonConstants.ServicedocDocgeneratorConfigFolderPath : ServiceDocumentsCommonConstants.ServicedocConfigFolderPath;
            var reportFilePath = Path.Combine(serviceDocMasterPath, svcDoctype, serviceDocumentConfiguration.CrystalReportTemplateFileName);

            // The translation file name is chosen in order: an entry matching both report code and
            // language, then any entry for the language, then the ENU entry further down. Report
            // code is compared ignoring case in invariant culture, and language ignoring case in
            // the current culture.
            var lang = serviceDocumentConfiguration.AvailableTranslations.FirstOrDefault(t => string.Equals(t.ReportCode, serviceDocument.ServiceDocumentType.SystemName, StringComparison.InvariantCultureIgnoreCase) && string.Equals(t.Language, reportLanguage, StringComparison.CurrentCultureIgnoreCase))
                .FileName
                            ?? serviceDocumentConfiguration.AvailableTranslations.FirstOrDefault(t => string.Equals(t.Language, reportLanguage, StringComparison.CurrentCultureIgnoreCase))
                                .FileName;

            var translationDirectoryName = lang
                ?? serviceDocumentConfiguration.AvailableTranslations.FirstOrDefault(t => string.Equals(t.Language, "ENU", StringComparison.CurrentCultureIgnoreCase)).FileName;
            var additionalTranslations = new Dictionary<string, string>();
            GetVscaProcedures(ref additionalTranslations, reportLanguage);
            var translationDirectoryPath = Path.Combine(Path.Combine(serviceDocMasterPath, svcDoctype), translationDirectoryName);
            string outputSchemaPath = null;
            // The schema is optional: without a schema file name, a null path is passed on.
            if (!string.IsNullOrEmpty(serviceDocumentConfiguration.OutputDataSchemaFileName))
                outputSchemaPath = Path.Combine(serviceDocMasterPath, svcDoctype, serviceDocumentConfiguration.OutputDataSchemaFileName);
            using (DataSet reportDataSet = CrystalReportBaseUtility.BuildDataSetFromXML(serviceDocument.DataFilePath, outputSchemaPath,
                translationDirectoryPath,
                additionalTranslations,
                Utilities.GetApplicationSettings(Utilities.ConfigurationData.UserName), reportLanguage, "ENU"))
            {
                // Document types whose system name starts with "LARS" get a repeater set built
                // from the report data; all others get the generic repeater set.
                reportDataSet.Merge(svcDoctype.StartsWith("LARS") ? CrystalReportUtility.BuildLarsRepeaterDataSet(reportDataSet) : CrystalReportUtility.BuildRepeaterDataSet());
                reportDataSet.Merge(CrystalReportUtility.BuildSignatureDataSet(displaySignature));
                // When signatures are hidden, every CONTROL row of type "signature" (any case) has
                // its value emptied. Without a CONTROL table, ctrlRows is null, the lifted
                // comparison in the loop is false, and the loop does not run.
                if (!displaySignature)
                {
                    //clearing the values of all signature controls
                    var ctrlRows = reportDataSet.Tables["CONTROL"]?.Rows;

                    for (var i = 0; i < ctrlRows?.Count; i++)
                    {
                        var ctrlRow = ctrlRows[i];
                        if (string.Equals(ctrlRow?["type"] as string, "signature", StringComparison.OrdinalIgnoreCase))
                        {
                            ctrlRow["value"] = "";
                        }
                    }                    
                }
                
                // The DocGenerator builder also gets the translation folder and the master folder
                // as extra paths, plus the report language. Both report kinds are disposed once
                // the PDF is written.
                using (ReportDocument crystalReport = isocgeneratorSourceFile ? CrystalReportBaseUtility.CreateCrystalReportDocGenerator(reportFilePath, translationDirectoryPath, reportDataSet, new[] { translationDirectoryPath, serviceDocMasterPath }, reportLanguage, false) :
                    CrystalReportBaseUtility.CreateCrystalReport(reportFilePath, translationDirectoryPath, reportDataSet))
                {
                    CrystalReportBaseUtility.GenerateReportDocumentPDF(crystalReport, outputFileName);
                }
            }
        }
    }
}
