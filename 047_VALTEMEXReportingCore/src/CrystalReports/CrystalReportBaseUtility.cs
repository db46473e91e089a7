/*
 * Builds Crystal Reports documents from a DataSet after rewriting its translation placeholders,
 * and turns XML input into such a DataSet. CreateCrystalReportDocGenerator loads the report and
 * reads a translation XML file. It merges in a language-specific common file and copies the
 * resulting translation table into the report data. It then replaces TRANSLATE[...] cells from
 * that table's first row, reformats control dates, decodes base64 images and binds the data to the
 * report. CreateCrystalReport follows the same path but skips the common file and the control
 * handling. BuildDataSetFromXML validates and extends the input XML before loading it, and the
 * remaining helpers export a PDF and wrap a signature image.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.Schema;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using VALTEMEX.Reporting.Core.Drawings;

namespace VALTEMEX.Reporting.Core.CrystalReports
{
    public abstract class CrystalReportBaseUtility
    {
        /// <summary>
        /// Name of the optional report parameter that receives the print-preview flag; it is set
        /// only when the loaded report defines a parameter with exactly this name.
        /// </summary>
        private const string _printPreviewLabel = "IsPrintPreview";  
        /// <summary>
        /// Appended to a translation key so a print-specific column is tried first; for key STATUS
        /// the column STATUS_PRINTOUT is preferred over STATUS.
        /// </summary>
        private const string PrintOutSuffix = "_PRINTOUT";
        /// <summary>
        /// Name of the table that holds translations; its first row is the lookup row, with one
        /// column per key.
        /// </summary>
        private const string TranslationTableName = "translation";

        /// <summary>
        /// Matches a whole cell value such as TRANSLATE[KEY] or TRANSLATE[KEY] 12 3; group 1 is the
        /// key, and group 2 keeps only the last repeated number with its leading space, so for that
        /// example it is " 3".
        /// </summary>
        private static readonly Regex TranslateRegexDocGenerator = new Regex(@"^TRANSLATE\[([a-zA-Z0-9_]+)\]"+ @"( [0-9]{1,3})*$");
        

        /// <summary>
        /// Rewrites each cell of one row whose text matches the TRANSLATE pattern, using the
        /// translation row; cells that do not match, or whose lookup yields an empty string, keep
        /// their value.
        /// </summary>
        private static void TranslateRow(DataRow inputDr, DataRow translationDr)
        {
            foreach (DataColumn column in inputDr.Table.Columns)
            {
                if (inputDr[column] != null)
                {
                    // The value is upper-cased before matching, so lower-case placeholders match
                    // too, and the key passed on is upper-case.
                    Match match = TranslateRegexDocGenerator.Match(inputDr[column].ToString().ToUpper());
                    if (match.Success)
                    {
                        string translatedValue = FindTranslation(match.Groups[1].Value, translationDr, match);
                        if (!string.IsNullOrEmpty(translatedValue))
                        {
                            inputDr[column] = translatedValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up a key in the translation row. A KEY_PRINTOUT column wins outright, even when
        /// its value is empty; otherwise the KEY column is used, with the trailing number group
        /// appended after a space. A missing column gives an empty string, which TranslateRow
        /// treats as no translation.
        /// </summary>
        private static string FindTranslation(string valToFind, DataRow translationsDr, Match match)
        {
            string translatedValue = string.Empty;
            string printReportValueName = valToFind + PrintOutSuffix;

            if (translationsDr.Table.Columns.Contains(printReportValueName))
            {
                return translatedValue = translationsDr[printReportValueName].ToString();
            }

            // Example: for TRANSLATE[ITEM] 7 with an ITEM column holding Item, group 2 is " 7", so
            // the result is "Item" + " " + " 7".
            string translatedValueTemp = !translationsDr.Table.Columns.Contains(valToFind)
                 ? string.Empty
                 : (match.Groups.Count >= 2 && !string.IsNullOrEmpty(match.Groups[2].Value)
                     ? translationsDr[valToFind]?.ToString() + " " + match.Groups[2].Value
                     : translationsDr[valToFind].ToString());
            if (!string.IsNullOrEmpty(translatedValueTemp))
            {
                translatedValue = translatedValueTemp;
            }
            return translatedValue;

        }

        /// <summary>
        /// Returns the translation table of a DataSet; a missing table or one with no rows throws
        /// instead of returning a table without a lookup row.
        /// </summary>
        private static DataTable GetTranslationDataTable(DataSet translationDataSet)
        {
            DataTable dataTable = new DataTable();

            if (translationDataSet.Tables[TranslationTableName] == null
            || translationDataSet.Tables[TranslationTableName].Rows.Count == 0)
                throw new Exception();

            dataTable = translationDataSet.Tables[TranslationTableName];

            return dataTable;
        }

        /// <summary>
        /// Combines the translation table with the first &lt;language&gt;_Common.xml found and adds
        /// a copy of the result to the report DataSet. Requires the translation table to exist with
        /// at least one row, since row 0 is written to.
        /// </summary>
        private static void MergetTranslationsDataTables(FileStream inputXmlStream, DataSet translationData, DataSet mainDataSet, string[] translationFolderPaths, string languageCode)
        {
            // Both tables get an id column with row 0 set to 1 and a primary key on it, so Merge
            // combines the two lookup rows into one row instead of appending a second row that
            // TranslateRow would never read.
            if (translationData.Tables[TranslationTableName].Columns["id"] == null)
            {
                translationData.Tables[TranslationTableName].Columns.Add(new DataColumn("id"));
                translationData.Tables[TranslationTableName].Rows[0]["id"] = 1;
            }

            if (translationData.Tables[TranslationTableName].Columns["id"] != null && translationData.Tables[TranslationTableName].PrimaryKey.Length == 0)
            {
                translationData.Tables[TranslationTableName].PrimaryKey = new[] {translationData.Tables[TranslationTableName].Columns["id"]};
            }

            string dslCommonFileName = "Common.xml";

            // Only the first folder holding "<lang>_Common.xml" is used, then the loop ends.
            foreach (string translationFolderPath in translationFolderPaths)
            {
                // For languageCode ENU the file name is ENU_Common.xml, tried in each folder in
                // the given order.
                string cmnFilePath = Path.Combine(translationFolderPath, string.Join("_", languageCode, dslCommonFileName));
                if (new FileInfo(cmnFilePath).Exists == false)
                {
                    continue;
                }

                DataSet dsCmn = new DataSet();
                dsCmn.ReadXml(cmnFilePath);
                if (dsCmn.Tables[TranslationTableName] != null && dsCmn.Tables[TranslationTableName].Columns["id"] == null)
                {
                    dsCmn.Tables[TranslationTableName].Columns.Add(new DataColumn("id"));
                    dsCmn.Tables[TranslationTableName].Rows[0]["id"] = 1;
                }

                if (dsCmn.Tables[TranslationTableName] != null && dsCmn.Tables[TranslationTableName].Columns["id"] != null)
                {
                    dsCmn.Tables[TranslationTableName].PrimaryKey = new DataColumn[] { dsCmn.Tables[TranslationTableName].Columns["id"] };
                }

                // Merge brings the common file's key columns into translationData's table; the
                // later Copy is needed because a DataTable can belong to only one DataSet.
                translationData.Merge(dsCmn);
                break;
            }

            // The translation table, merged with the common file when one was found, is added to
            // the report data.
            mainDataSet.Tables.Add(translationData.Tables[TranslationTableName].Copy());

            
        }

        /// <summary>
        /// Prepares the control table for the report. Date values are rewritten in the report date
        /// format, and base64 text in signature and image rows and in the MTSignature and
        /// CustomerSignature columns is decoded into the matching byte columns. Requires a control
        /// table with a type column; invalid base64 makes Convert.FromBase64String throw
        /// FormatException.
        /// </summary>
        private static void BindControlValues(DataSet dataSet, string serviceProviderDateFormat)
        {
            foreach (DataRow dr in dataSet.Tables["control"].Rows)
            {
                DateTime outDate;
                if (dr.Table.Columns.Contains("type") && dr.Table.Columns.Contains("value") && dr["type"].ToString() == "date" &&
                    DateTime.TryParse(dr["value"].ToString(), out outDate))
                {
                    dr["value"] = outDate.ToString(serviceProviderDateFormat);
                }
                // This second check runs for every row, whatever its type: a value written in the
                // current culture's short date plus long time pattern, parsed with invariant
                // culture settings, is also rewritten in the report format.
                string currentCultureDateTimePattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " +
                                                       CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
                if (dr.Table.Columns.Contains("value") && DateTime.TryParseExact(dr["value"].ToString(), currentCultureDateTimePattern, CultureInfo.InvariantCulture, DateTimeStyles.None, out outDate))
                {
                    dr["value"] = outDate.ToString(serviceProviderDateFormat);
                }

                if (dr["type"].ToString() == "signature" || dr["type"].ToString() == "image")
                {
                    dr["byteVal"] = Convert.FromBase64String(dr["value"].ToString());
                }

                if (dr.Table.Columns.Contains("MTDate") && dr["MTDate"] != null && DateTime.TryParse(dr["MTDate"].ToString(), out outDate))
                {
                    dr["MTDate"] = outDate.ToString(serviceProviderDateFormat);
                }

                if (dr.Table.Columns.Contains("CustomerDate") && dr["CustomerDate"] != null && DateTime.TryParse(dr["CustomerDate"].ToString(), out outDate))
                {
                    dr["CustomerDate"] = outDate.ToString(serviceProviderDateFormat);
                }

                if (dr.Table.Columns.Contains("MTSignature"))
                {
                    dr["MTSignaturebyteVal"] = Convert.FromBase64String(dr["MTSignature"].ToString());
                }

                if (dr.Table.Columns.Contains("CustomerSignature"))
                {
                    dr["CustomerSignaturebyteVal"] = Convert.FromBase64String(dr["CustomerSignature"].ToString());
                }
            }
        }

        /// <summary>
        /// The common translation file is searched for first in folderPath and then in the folder
        /// that contains the report file.
        /// </summary>
        public static ReportDocument CreateCrystalReportDocGenerator(string reportLocation, string translationPath, DataSet dataSet, string folderPath, string languageCode, bool printPreview = false)
        {
            string parentFolderPath = Directory.GetParent(reportLocation).FullName;
            string[] translationFolderPaths = new string[] { folderPath, parentFolderPath };
            return CreateCrystalReportDocGenerator(reportLocation, translationPath, dataSet, translationFolderPaths, languageCode, printPreview);
        }

        /// <summary>
        /// Order matters: translations must be in dataSet before TranslateTables runs, and all data
        /// changes finish before SetDataSource binds the data.
        /// </summary>
        public static ReportDocument CreateCrystalReportDocGenerator(string reportLocation, string translationPath,
            DataSet dataSet, string[] translationFolderPaths, string languageCode, bool printPreview = false)
        {
            ReportDocument reportDocument = new ReportDocument();

            // Requires a ReportData table whose first row has a ReportDateFormat column; it is
            // read before the report or any translation file is opened.
            string reportDateFormat = dataSet.Tables["ReportData"].Rows[0]["ReportDateFormat"].ToString();

            reportDocument.Load(reportLocation);
            // The stream is only read here; it is disposed on return because the translation data
            // has already been copied into dataSet.
            using (FileStream inputXmlStream = new FileStream(translationPath, FileMode.Open, FileAccess.Read))
            {
                DataSet translationDataSet = new DataSet();
                translationDataSet.ReadXml(inputXmlStream);

                MergetTranslationsDataTables(inputXmlStream, translationDataSet, dataSet, translationFolderPaths, languageCode);

                TranslateTables(dataSet);

                BindControlValues(dataSet, reportDateFormat);
                
                // Every table of the main report gets the same DataSet; subreports are only
                // verified against their database and are not given a data source here.
                for(int n = 0; n< reportDocument.Database.Tables.Count; n++)
                {
                    reportDocument.Database.Tables[n].SetDataSource(dataSet);
                }

                for (int n = 0; n < reportDocument.Subreports.Count; n++)
                {
                    reportDocument.Subreports[n].VerifyDatabase();
                }

                // The parameter is set only when the report defines it, so reports without
                // IsPrintPreview still load.
                var isPrintPreviewParam = reportDocument.DataDefinition.ParameterFields.Cast<ParameterFieldDefinition>().ToList()
                    .Where(x => x.Name == _printPreviewLabel);

                if (isPrintPreviewParam.Count() > 0)
                {
                    reportDocument.SetParameterValue(_printPreviewLabel, printPreview);
                }

                return reportDocument;
            }
        }

        

        /// <summary>
        /// Runs only when a translation table is present; each row of every table, the translation
        /// table included, is checked against that table's first row.
        /// </summary>
        private static void TranslateTables(DataSet dataSet)
        {
            if (dataSet.Tables.Contains(TranslationTableName))
            {
                foreach (DataTable table in dataSet.Tables)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        TranslateRow(row, dataSet.Tables[TranslationTableName].Rows[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Simpler path: the whole translation DataSet is merged straight into dataSet, with no
        /// common file, id key, control formatting or print-preview parameter.
        /// </summary>
        public static ReportDocument CreateCrystalReport(string reportLocation, string translationPath, DataSet dataSet)
        {
            ReportDocument reportDocument = new ReportDocument();
            reportDocument.Load(reportLocation);

            using (FileStream inputXmlStream = new FileStream(translationPath, FileMode.Open, FileAccess.Read))
            {
                DataSet translationDataSet = new DataSet();
                translationDataSet.ReadXml(inputXmlStream);

                //Merge translations into main dataset
                dataSet.Merge(translationDataSet);

                //Translate in dataset
                TranslateTables(dataSet);

                for (int n = 0; n < reportDocument.Database.Tables.Count; n++)
                {
                    reportDocument.Database.Tables[n].SetDataSource(dataSet);
                }

                for (int n = 0; n < reportDocument.Subreports.Count; n++)
                {
                    reportDocument.Subreports[n].VerifyDatabase();
                }

                return reportDocument;
            }
        }


        /// <summary>
        /// Loads XML without a schema or translation settings, passing null for every
        /// graph-generation argument.
        /// </summary>
        public static DataSet BuildDataSetFromXML(string data, string outputDataSchemaFilePath)
        {
            return BuildDataSetFromXML(data, outputDataSchemaFilePath, null, null, null, null, null);
        }

        /// <summary>
        /// data is treated as a file path when such a file exists, and otherwise as XML text. When
        /// a schema path is given, validation runs before GenerateGraphs rewrites inputDoc by
        /// reference, so content added there is not validated.
        /// </summary>
        public static DataSet BuildDataSetFromXML(string data, string outputDataSchemaFilePath, string translationPath, Dictionary<string, string> additionalTranslations, XContainer technicianApplicationSettingsSection, string preferedLanguage, string defaultLanguage = "ENU")
        {
            XDocument inputDoc;
            if (File.Exists(data))
            {
                inputDoc = XDocument.Load(data);
            }

            else
            {
                inputDoc = XDocument.Parse(data);
            }
            
            // Without a schema path the DataSet infers its tables from the XML when it is read.
            DataSet outputDataSet = new DataSet();


            // If an output datafile (.dsd) is provided use it to
            // validate the generated output XML against.
            if (!string.IsNullOrEmpty(outputDataSchemaFilePath))
            {
                XmlSchemaSet validationSchemaSet = new XmlSchemaSet();
                validationSchemaSet.Add(null, outputDataSchemaFilePath);

                inputDoc.Validate(validationSchemaSet,
                    delegate(object sender, ValidationEventArgs ex)
                    {
                        // A schema validation error is considered a fatal exception
                        // for data being writen to the data file.
                        if (ex.Exception != null)
                        {
                            throw ex.Exception;
                        }
                    });

                // If the schema validation succeeds, we assume the resulting XML
                // is formatted to the DataSet definition require to generate a report.

                // Use the outputDataSchemaFilePath to configure the Report DataSource
                outputDataSet.ReadXmlSchema(outputDataSchemaFilePath);
            }

            // Additional handling to support dashboard graphics reporting.
            XmlFileDrawingGenerationUtility.GenerateGraphs(ref inputDoc, translationPath, additionalTranslations, technicianApplicationSettingsSection, preferedLanguage, defaultLanguage);

            // A ConstraintException while loading is ignored, and the DataSet is returned as
            // loaded without failing the call.
            try
            {
                outputDataSet.ReadXml(inputDoc.CreateReader(ReaderOptions.None));
            }
            catch (ConstraintException)
            {
            }
            
            return outputDataSet;
        }

        public static void GenerateReportDocumentPDF(ReportDocument reportDocument, string destinationPath)
        {
            reportDocument.ExportToDisk(ExportFormatType.PortableDocFormat, destinationPath);
        }

        /// <summary>
        /// Returns a SignatureDataSet with a single SIGNATURE row: the flag is stored as the text
        /// true or false next to the image bytes.
        /// </summary>
        public static DataSet BuildSignatureDataSet(byte[] image, bool includeSignature)
        {
            SignatureDataSet ds = new SignatureDataSet();
            ds.SIGNATURE.AddSIGNATURERow(includeSignature ? "true" : "false", image);
            return ds;
        }
    }
}
