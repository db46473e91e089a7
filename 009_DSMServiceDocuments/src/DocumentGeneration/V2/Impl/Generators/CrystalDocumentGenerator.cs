using CrystalDecisions.CrystalReports.Engine;
using DSMServiceDocuments.Configuration;
using DSMServiceDocuments.CrystalReport;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Reporting.Core.CrystalReports;
using NHibernate.Util;
using Printly.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using PRIRONOR.Certificates.Metadata;
using PRIRONOR.ValueMap;
using Newtonsoft.Json;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl.Generators
{
	/// <summary> 
	/// Generates service documents using Crystal Reports.
	/// </summary>
	public class CrystalDocumentGenerator : IDocumentGenerator
	{
		/// <summary>
		/// Both dependencies are stored without null checks, so a null one fails only on first use
		/// in GenerateReport.
		/// </summary>
		private readonly IPrintoutDataFileWriter _printoutDataFileWriter;
		private readonly IRequestValidator<CreateDocumentRequest> _createRequestValidator;

		public CrystalDocumentGenerator(
			IPrintoutDataFileWriter printoutDataFileWriter,
			IRequestValidator<CreateDocumentRequest> createRequestValidator)
		{
			_printoutDataFileWriter = printoutDataFileWriter;
			_createRequestValidator = createRequestValidator;
		}

		/// <summary>
		///	Validates an original XML input.
		/// </summary>
		/// <param name="originalXmlPath">The file path of the input file.</param>
		/// <param name="schemaFilePath">The file path of the schema file.</param>
		/// <returns>Returns an XMLDocument if valid. If invalid, throws an XmlSchemaValidationException.</returns>
		protected XmlDocument ValidateOriginalFile(string originalXmlPath, string schemaFilePath)
		{
			// A missing input or schema path yields null rather than an exception;
			// TransformOriginalFile then also returns null, so ReportRoot can end up null.
			if (string.IsNullOrEmpty(originalXmlPath) || 
				string.IsNullOrEmpty(schemaFilePath))
			{
				return null;
			}

			List<string> validationErrors = new List<string>();
			XmlDocument originalXml;
			using (FileStream fileStream = new FileStream(schemaFilePath, FileMode.Open, FileAccess.Read))
			using (XmlTextReader schemaReader = new XmlTextReader(fileStream))
			{
				// Every schema error is collected by the handler instead of thrown, so all
				// problems are reported together after the whole file is read.
				XmlReaderSettings xrs = new XmlReaderSettings { ValidationType = ValidationType.Schema };
				xrs.Schemas.Add(null, schemaReader);
				xrs.ValidationEventHandler += delegate (object sender, System.Xml.Schema.ValidationEventArgs e)
				{
					// Errors are numbered from 1 in the order they are raised, e.g. the third
					// error is prefixed "3 - Error".
					validationErrors.Add(string.Format(string.Format("{0} - {1} => Line: {2}; Position: {3}; Message: {4}", validationErrors.Count + 1, e.Severity, e.Exception.LineNumber, e.Exception.LinePosition, e.Message)));
				};

				using (XmlReader xr = XmlReader.Create(originalXmlPath, xrs))
				{
					originalXml = new XmlDocument(); //create an XML document object
					originalXml.Load(xr); //load the XML document from the XmlReader
				}
			}

			// Throwing only after loading means an invalid file is fully parsed first and the
			// message lists every error, one per line.
			if (validationErrors.Any())
			{
				throw new System.Xml.Schema.XmlSchemaValidationException("Validation of input file: '" + originalXmlPath + "' failed with following details: " + Environment.NewLine + string.Join(Environment.NewLine, validationErrors));
			}

			return originalXml;
		}

		/// <summary>
		///  Applies an XSLT file to an input XML file.
		/// </summary>
		/// <param name="originalXml">The XML file object.</param>
		/// <param name="transformationFilePath">The file path of the XSLT file.</param>
		/// <returns>A transformed XMLDocument if a file path is passed in, otherwise, returns the input XMLDocument.</returns>
		protected XmlDocument TransformOriginalFile(XmlDocument originalXml, string transformationFilePath)
		{
			if (originalXml == null)
			{
				return null;
			}

			// With no transformation path the input document itself is returned, not a copy.
			XmlDocument document = originalXml;
			if (!string.IsNullOrEmpty(transformationFilePath))
			{
				using (MemoryStream tempFileStream = new MemoryStream())
				{
					// Load xslt file
					XmlDocument xslt = new XmlDocument();
					xslt.Load(transformationFilePath);

					//Create a transform 
					XslCompiledTransform newTransform = new XslCompiledTransform();
					//Compile the stylesheet document
					newTransform.Load(xslt);
					//Transform the XML document (data) to a temp stream
					newTransform.Transform(originalXml, null, tempFileStream);

					//Move the position of the DataBuffer back to 0
					tempFileStream.Position = 0;

					//Read the XmlDocument from the memory stream.
					document = new XmlDocument();
					document.Load(tempFileStream);
				}
			}

			return document;
		}

		/// <summary>
		/// Generates the report based on the given request.
		/// </summary>
		/// <param name="reportsFileManager">The reports file manager for reading and storing files.</param>
		/// <param name="request">The CreateDocumentRequest containing the required properties to generate a report.</param>
		/// <exception cref="System.ArgumentNullException">The request or reportsFileManager is null.</exception>
		/// <exception cref="System.ArgumentException">The request is in an invalid state - see message for more details.</exception>
		/// <exception cref="System.InvalidOperationException">An error occurred while generating the report.<br />
		/// 	Check inner exception for more details.</exception>
		public GenerateReportResult GenerateReport(IReportsFileManager reportsFileManager, CreateDocumentRequest request)
		{
			// The request is validated before the file manager check, so an invalid request is
			// reported even when the file manager is also null.
			_createRequestValidator.ValidateRequest(request);

			if (reportsFileManager == null)
			{
				throw new ArgumentNullException("reportsFileManager");
			}

			// The "DocGenerator" tool selects a different config folder and a different report
			// factory further down.
			bool isControlSurveyVerification = request.ServiceDocument.ServiceTool == "DocGenerator";
			XmlDocument originalXML = ValidateOriginalFile(request.ServiceDocumentQueue.FilePath, request.ServiceDocumentConfiguration.SchemaFilePath);
			string configFolder = isControlSurveyVerification ? ServiceDocumentsCommonConstants.ServicedocDocgeneratorConfigFolderPath : ServiceDocumentsCommonConstants.ServicedocConfigFolderPath;

			request.ServiceDocumentData.LoadDataForReportHeader(request.ServiceDocument.Version, request.ServiceDocument.Name, request.ServiceDocument.ServiceTool, null, null, null, null);
			
			//check to see if the document ID was already generated and in the SDQ.
			string reportName = string.IsNullOrEmpty(request.ServiceDocumentQueue.DocumentId) ? ServiceDocumentReportGenerator.GetNextUniqueDocumentName(request.ServiceDocument.Name) : request.ServiceDocumentQueue.DocumentId;
			request.ServiceDocumentData.Header.CertificateID = reportName;

			// LARS documents skip the XSLT step, so ReportRoot keeps whatever value it already
			// had.
			if (!request.ServiceDocument.Name.StartsWith("LARS"))
			{
				request.ServiceDocumentData.ReportRoot = TransformOriginalFile(originalXML, request.ServiceDocumentConfiguration.TransformationFilePath);
			}

			// The data file must be written before building the data set, because
			// BuildDataSetFromXML reads it back from outputDataXmlPath.
			string outputDataXmlPath = _printoutDataFileWriter.CreateDataFile(new CreateDataFileRequest
			{
				DataDocument = request.ServiceDocumentData,
				Folder = reportsFileManager.DataFileStorageLocationPath,
				FilePath = reportName + "-data.xml"
			});

			string reportTemplatePath = Path.Combine(configFolder, request.ServiceDocument.Name, request.ServiceDocumentConfiguration.CrystalReportTemplateFileName);

			// Only the first translation matching the selected language is used; no match throws
			// below, before the PDF is produced.
			string translationFileName = request.ServiceDocumentConfiguration.AvailableTranslations.FirstOrDefault(t => t.Language == request.SelectedLanguage).FileName;

			if (String.IsNullOrEmpty(translationFileName))
			{
				throw new InvalidOperationException("Unable to find translation file for language " + request.SelectedLanguage);
			}
			string reportPath = Path.Combine(configFolder, request.ServiceDocument.Name);
			string translationFilePath = Path.Combine(reportPath, translationFileName);
			string reportDocumentPath = Path.Combine(reportsFileManager.StorageLocationPath, reportName + ".pdf");

			string outputJsonPath = null;
			// Without an output data schema file name, a null JSON path is passed on to the data
			// set builder.
			if (!string.IsNullOrEmpty(request.ServiceDocumentConfiguration.OutputDataSchemaFileName))
			{
				outputJsonPath = Path.Combine(configFolder, request.ServiceDocument.Name, request.ServiceDocumentConfiguration.OutputDataSchemaFileName);
			}

			Dictionary<string, string> additionalTranslations = new Dictionary<string, string>();
			GetVscaProcedures(ref additionalTranslations, request.SelectedLanguage);

			DataSet dataSet = CrystalReportBaseUtility.BuildDataSetFromXML(outputDataXmlPath, outputJsonPath, translationFilePath, additionalTranslations, Utilities.GetApplicationSettings(Utilities.ConfigurationData.UserName), request.SelectedLanguage, "ENU");
			// LARS repeater data is derived from the data set just built, so this merge must
			// follow BuildDataSetFromXML.
			dataSet.Merge(request.ServiceDocument.Name.StartsWith("LARS") ? CrystalReportUtility.BuildLarsRepeaterDataSet(dataSet) : CrystalReportUtility.BuildRepeaterDataSet());
			// The PDF build includes the signature; the printed copy rebuilds the data set without
			// it.
			dataSet.Merge(CrystalReportUtility.BuildSignatureDataSet(includeSignature: true));

			ReportDocument reportDoc;
			if (isControlSurveyVerification)
			{
				reportDoc = CrystalReportBaseUtility.CreateCrystalReportDocGenerator(reportTemplatePath, translationFilePath, dataSet, new[] { reportPath, configFolder }, request.SelectedLanguage, false);
			}
			else
			{
				reportDoc = CrystalReportBaseUtility.CreateCrystalReport(reportTemplatePath, translationFilePath, dataSet);
			}

			// The PDF is written before any print dialog is shown, so cancelling printing still
			// leaves the PDF in place.
			using (reportDoc)
			{
				CrystalReportBaseUtility.GenerateReportDocumentPDF(reportDoc, reportDocumentPath);

				if (request.ShowPrintDialog)
				{
					PrintDialog printDialog = new PrintDialog();
					if (printDialog.ShowDialog().GetValueOrDefault())
					{
						// Printing rebuilds the data set from scratch rather than reusing the PDF
						// one, because the signature data set must differ.
						dataSet = CrystalReportBaseUtility.BuildDataSetFromXML(outputDataXmlPath, outputJsonPath, translationFilePath, additionalTranslations, Utilities.GetApplicationSettings(Utilities.ConfigurationData.UserName), request.SelectedLanguage, "ENU");


						if (request.ServiceDocument.Name.StartsWith("LARS"))
						{
							dataSet.Merge(CrystalReportUtility.BuildLarsRepeaterDataSet(dataSet));
						}
						else
						{
							dataSet.Merge(CrystalReportUtility.BuildRepeaterDataSet());
						}

						dataSet.Merge(CrystalReportUtility.BuildSignatureDataSet(includeSignature: false));

						// Printing always uses CreateCrystalReport, even for DocGenerator
						// documents that used the other factory for the PDF.
						using (ReportDocument printReportDocument = CrystalReportBaseUtility.CreateCrystalReport(reportTemplatePath, translationFilePath, dataSet))
						{
							printReportDocument.PrintOptions.PrinterName = printDialog.PrintQueue.FullName;
							// Prints one uncollated copy; start and end page 0 select all pages.
							printReportDocument.PrintToPrinter(1, true, 0, 0);
						}
					}
				}
			}

			return new GenerateReportResult
			{
				PdfPath = reportDocumentPath,
				DocumentName = reportName,
				DataFilePath = outputDataXmlPath,
				OriginalDataFilePath = null
			};
		}

		/// <summary>
		/// Adds at most one procedure statement: the first of the three setting pairs whose
		/// language matches the report language.
		/// </summary>
		private static void GetVscaProcedures(ref Dictionary<string, string> additionalTranslations, string reportLanguage)
		{
			var username = Utilities.ConfigurationData.UserName;
			var procLanguageToStatementMap = new Dictionary<string, string>
			{
				{ "Setting10.1", "Setting10.2" },
				{ "Setting11.1", "Setting11.2" },
				{ "Setting12.1", "Setting12.2" }
			};

			foreach (var languageToStatement in procLanguageToStatementMap)
			{
				var languageKey = languageToStatement.Key;
				var statementKey = languageToStatement.Value;

				var vscaProcLanguage = Utilities.GetViewAttributeFromDrm(username, ServiceTools.DSM, "Vehicle Scale Settings", languageKey);
				var vscaProcStatement = Utilities.GetViewAttributeFromDrm(username, ServiceTools.DSM, "Vehicle Scale Settings", statementKey);

				// This checks the statement key from the map, not the fetched statement, so an
				// empty statement value can still be added.
				if (!string.IsNullOrWhiteSpace(vscaProcLanguage) && !string.IsNullOrEmpty(languageToStatement.Value) && vscaProcLanguage.Equals(reportLanguage))
				{
					// The break is required because Add throws on a duplicate key if a second pair
					// also matched.
					additionalTranslations.Add("Translate[TranslatedProcedureStatement]", vscaProcStatement);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Represents the IDocumentGeneratorFactory interface.
	/// </summary>
	public class DocumentGeneratorFactory : IDocumentGeneratorFactory
	{
		private readonly CrystalDocumentGenerator _crystalDocumentGenerator;
		private readonly PrintlyDocumentGenerator _stiDocumentGenerator;

		public DocumentGeneratorFactory(
			CrystalDocumentGenerator crystalDocumentGenerator,
			PrintlyDocumentGenerator stiDocumentGenerator)
		{
			_crystalDocumentGenerator = crystalDocumentGenerator;
			_stiDocumentGenerator = stiDocumentGenerator;
		}

		/// <param name="createParams">The CreateDocumentGeneratorParams containing the document and template data.</param>
		/// <exception cref="System.ArgumentNullException">The createParams is null or CreateDocumentGeneratorParams has a null DocumentData property, or an
		/// emtpy CertificateType.</exception>
		public IDocumentGenerator CreateGenerator(CreateDocumentGeneratorParams createParams)
		{
			if (createParams == null)
			{
				throw new ArgumentNullException("createParams");
			}

			if (createParams.DocumentData == null)
			{
				throw new ArgumentNullException("DocumentData");
			}

			if (string.IsNullOrEmpty(createParams.CertificateType))
			{
				throw new ArgumentNullException("CertificateType");
			}

			// Any printout definition on the document data selects the Printly generator;
			// otherwise Crystal Reports is used regardless of certificate type.
			if (createParams.DocumentData.PrintoutDefinitionInfo.HasValue)
			{
				return _stiDocumentGenerator;
			}

			return _crystalDocumentGenerator;
		}
	}
}
