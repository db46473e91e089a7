/*
 * Names and renders service document PDFs through Crystal Reports. Unique names combine the
 * upper-cased user name, a three-digit counter and today's date; the counter is kept encrypted in
 * counter.dat under the local configuration path and advanced on every call. Rendering first reads
 * the document language from the data file's DocumentLanguage node, then resolves the document
 * type's configuration, template and translation file. It adds a vehicle scale procedure text for
 * that language, builds a data set with repeater and signature data, and writes the PDF.
 */
using VALTEMEX.Core;
using CrystalDecisions.CrystalReports.Engine;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;

namespace DSMServiceDocuments.CrystalReport
{
    public static class ServiceDocumentReportGenerator
    {
        /// <summary>
        /// Example: user "ab", counter 7 and report type "X" give "AB-007-" followed by the MMddyy
        /// date, "-" and "X"; counters of 10 to 99 get one leading zero and counters from 100 up
        /// get none.
        /// </summary>
        public static string GetNextUniqueDocumentName(string reportType)
        {
            string currentReportName = string.Empty;

            currentReportName = DSMUtilities.Utilities.ConfigurationData.UserName.ToUpper() + "-";
            // Each call consumes one counter value, because the counter is written back to disk
            // before it is returned.
            int counter = GetNextCounterValue();
            if (counter < 10)
                currentReportName = currentReportName + "00";
            else if (counter < 100)
                currentReportName = currentReportName + "0";

            currentReportName = currentReportName + counter.ToString() + "-";

            DateTime time = System.DateTime.Now;             
            currentReportName = currentReportName + time.ToString("MMddyy") + "-" + reportType;

            return currentReportName;
        }

        /// <summary>
        /// A missing file, empty text, or text that fails to decrypt or parse starts from 0, so the
        /// call returns 1. Values stay between 1 and 999, which matches the three-digit padding in
        /// GetNextUniqueDocumentName.
        /// </summary>
        private static int GetNextCounterValue()
        {
            int routineCounter = 0;
            string fileName = DSMUtilities.StaticUtilities.LocalUserAppDataConfigPath + "\\counter.dat";
            if (File.Exists(fileName))
            {
                string currentSetting = File.ReadAllText(fileName);
                if (currentSetting != "")
                {
                    // Any exception is swallowed, so a corrupt counter file restarts numbering at
                    // 1 instead of blocking report naming.
                    try
                    {
                        currentSetting = Encryption.Decrypt(currentSetting);
                        routineCounter = System.Convert.ToInt32(currentSetting);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            routineCounter++;
            // Example: a stored value of 999 becomes 1000 and wraps to 1.
            if (routineCounter > 999)
                routineCounter = 1;
            string newValue = Encryption.Encrypt(System.Convert.ToString(routineCounter));
            File.WriteAllText(fileName, newValue);
            return routineCounter;
        }

        /// <summary>
        /// For each pair, the key names a setting holding a language and the value names a setting
        /// holding the procedure text, both read from the user's "Vehicle Scale Settings" view. The
        /// language must match reportLanguage exactly, with a case-sensitive comparison.
        /// </summary>
        private static void GetVscaProcedures(ref Dictionary<string, string> additionalTranslations, string reportLanguage)
        {
            string userName = DSMUtilities.Utilities.ConfigurationData.UserName;
            Dictionary<string, string> vscaSettingCounterPart = new Dictionary<string, string>();
            vscaSettingCounterPart.Add("Setting10.1", "Setting10.2");
            vscaSettingCounterPart.Add("Setting11.1", "Setting11.2");
            vscaSettingCounterPart.Add("Setting12.1", "Setting12.2");

            foreach (KeyValuePair<string, string> keyValuePair in vscaSettingCounterPart)
            {
                string languageSelection = DSMUtilities.Utilities.GetViewAttributeFromDrm(userName, DSMUtilities.ServiceTools.DSM, "Vehicle Scale Settings", keyValuePair.Key);
                string procedureStatement = DSMUtilities.Utilities.GetViewAttributeFromDrm(userName, DSMUtilities.ServiceTools.DSM, "Vehicle Scale Settings", keyValuePair.Value);

                if (!string.IsNullOrWhiteSpace(languageSelection) &&
                    !string.IsNullOrEmpty(keyValuePair.Value) && languageSelection.Equals(reportLanguage))
                {
                    additionalTranslations.Add("Translate[TranslatedProcedureStatement]", procedureStatement);
                    // Only the first matching pair is used; a second Add with the same key would
                    // throw on the dictionary.
                    break;
                }
            }
        }


        /// <summary>
        ///     Generates the PDF of a service document in the language stated in its data file.
        /// </summary>
        public static void GenerateReportFromDataFile(VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IServiceDocumentQueue serviceDocument, bool displaySignature, string outputFileName)
        {
            var reportLanguage = "";
            // The reader is closed at the end of the using, before the data file is read again
            // during report generation.
            using (var xmlStream = new StreamReader(serviceDocument.DataFilePath))
            {
                var expLabDoc = new XmlDocument();

                expLabDoc.InnerXml = xmlStream.ReadToEnd();
                string path = @"//DocumentLanguage";
                // Takes the text of the first DocumentLanguage node; with no such node the
                // language is null, which matches no translation, so the ENU fallback is used.
                reportLanguage = expLabDoc.SelectNodes(path)
                        .Cast<XmlNode>()
                        .Select(node => node.InnerText)
                        .Distinct()
                        .FirstOrDefault();

            }
            GenerateReportFromDataFile(serviceDocument, displaySignature, outputFileName, reportLanguage);
        }

        /// <summary>
        ///     Generates the PDF of a service document in the given language.
        /// </summary>
        public static void GenerateReportFromDataFile(VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IServiceDocumentQueue serviceDocument, bool displaySignature, string outputFileName, string reportLanguage)
        {
            var serviceDocumentTypeName = serviceDocument.ServiceDocumentType.SystemName;
            //Retrieve configuration data from the masterconfiguration file based on type
            var masterConfig = Configuration.ServiceDocumentConfigMgr.MasterConfiguration;
            var item = masterConfig[serviceDocumentTypeName];
            // The DocGenerator tool switches both the configuration folder and the report creation
            // path below.
            var isDocGenerator = serviceDocument.ServiceTool.Name.Equals("DocGenerator");
            var docConfig = new Configuration.ServiceDocumentConfiguration(serviceDocument,
                item.Configuration.MasterFileName, ViewModel.ServiceDocumentWizardViewModel.GetServiceDocumentConfigDirectory(serviceDocumentTypeName, isDocGenerator),
                item.Name);

            var configurationPath = isDocGenerator ? DSMServiceDocuments.Configuration.ServiceDocumentsCommonConstants.ServicedocDocgeneratorConfigFolderPath :
                DSMServiceDocuments.Configuration.ServiceDocumentsCommonConstants.ServicedocConfigFolderPath;
          
            var reportsTemplateLocation = Path.Combine(configurationPath, serviceDocumentTypeName,  docConfig.CrystalReportTemplateFileName);

            // The first choice must match both the report code, ignoring case in the invariant
            // culture, and the language, ignoring case in the current culture.
            var translation = docConfig.AvailableTranslations.FirstOrDefault(t =>
                string.Equals(t.ReportCode, serviceDocument.ServiceDocumentType.SystemName, StringComparison.InvariantCultureIgnoreCase)
                && string.Equals(t.Language, reportLanguage, StringComparison.CurrentCultureIgnoreCase)).FileName;

            if (translation == null)
            {
                // Uses the "ENU" translation when no translation exists for the language at all.
                translation = docConfig.AvailableTranslations.FirstOrDefault(t => string.Equals(t.Language, reportLanguage, System.StringComparison.CurrentCultureIgnoreCase)).FileName
                    ?? docConfig.AvailableTranslations.FirstOrDefault(t => string.Equals(t.Language, "ENU", System.StringComparison.CurrentCultureIgnoreCase)).FileName;
            }

            var translationPath = translation;
            var additionalTranslations = new Dictionary<string, string>();
            GetVscaProcedures(ref additionalTranslations, reportLanguage);
            // The translation file sits in the type's folder; the same path is passed as the
            // report's XML data source.
            var xmlDataFilePath = Path.Combine(Path.Combine(configurationPath, serviceDocumentTypeName), translationPath);
            // The schema path stays null when the configuration names no output schema.
            string outputDataSchemaFileName = null;
            if (!string.IsNullOrEmpty(docConfig.OutputDataSchemaFileName))
                outputDataSchemaFileName = Path.Combine(configurationPath, serviceDocumentTypeName, docConfig.OutputDataSchemaFileName);

            // The data set merges the document data, the optional schema, the translation file,
            // the extra procedure translation and the user's application settings. It is disposed
            // when the using ends.
            using (var parameters = VALTEMEX.Reporting.Core.CrystalReports.CrystalReportBaseUtility.BuildDataSetFromXML(serviceDocument.DataFilePath, outputDataSchemaFileName, xmlDataFilePath, additionalTranslations, DSMUtilities.Utilities.GetApplicationSettings(DSMUtilities.Utilities.ConfigurationData.UserName), reportLanguage, "ENU"))
            {
                // LARS document types build their repeater data from the parameters already
                // loaded, and every other type gets the generic repeater set.
                parameters.Merge(serviceDocumentTypeName.StartsWith("LARS") == true ? CrystalReportUtility.BuildLarsRepeaterDataSet(parameters) : CrystalReportUtility.BuildRepeaterDataSet());
                parameters.Merge(CrystalReportUtility.BuildSignatureDataSet(displaySignature));
                if (!displaySignature)
                {
                    var controls = parameters.Tables["CONTROL"]?.Rows;
                    // When there is no CONTROL table, controls?.Count is null and the comparison
                    // is false, so the loop does not run.
                    for (int i = 0; i < controls?.Count; i++)
                    {
                        var control = controls[i];
                        // When signatures are hidden, every control row typed "signature",
                        // ignoring case, has its value blanked.
                        if (string.Equals(control?["type"] as string, "signature", StringComparison.OrdinalIgnoreCase))
                        {
                            control["value"] = "";
                        }
                    }
                }

                // The DocGenerator path also passes the translation file, the configuration folder
                // and the language; the other path uses only the template, the data file and the
                // parameters.
                using (var tempReport = isDocGenerator ? VALTEMEX.Reporting.Core.CrystalReports.CrystalReportBaseUtility.CreateCrystalReportDocGenerator(reportsTemplateLocation, xmlDataFilePath,
                    parameters, new string[] { xmlDataFilePath, configurationPath }, reportLanguage, false) :
                    VALTEMEX.Reporting.Core.CrystalReports.CrystalReportBaseUtility.CreateCrystalReport(
                        reportsTemplateLocation, xmlDataFilePath, parameters))
                {
                    // The PDF is written to outputFileName before the report object is disposed.
                    VALTEMEX.Reporting.Core.CrystalReports.CrystalReportBaseUtility.GenerateReportDocumentPDF(tempReport, outputFileName);
                }
            }
        }
    }
}
