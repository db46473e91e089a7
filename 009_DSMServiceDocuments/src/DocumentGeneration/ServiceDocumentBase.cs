/*
 * Turns one queued service document input file into a rendered report, a data file and a readable
 * copy of the report, then records the result in the queue and as service events. Generate sets
 * the order: it creates the storage folders and builds paths from ServiceDocumentName.
 * GenerateReport then loads and validates the input, builds OutputServiceDocument, fills the
 * header, converts the data into a DataSet and exports a report stream. After that, Generate
 * stores the report and the data file, copies the report under a readable title, updates the queue
 * entry and saves the service events. InputFile and OutputServiceDocument are instance state
 * passed between these steps, so storing and copying depend on GenerateReport having run.
 * Subclasses change translations, datasets, report creation and data preparation through the
 * virtual hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Castle.Core.Logging;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using Microsoft.Practices.ServiceLocation;
using VALTEMEX.Core;
using VALTEMEX.Reporting.Core.CrystalReports;
using VALTEMEX.Reporting.Core.ServiceDocuments;
using VALTEMEX.Service.Proxy;
using PRIRONOR.Certificates.Metadata;
using Newtonsoft.Json;
using DSMServiceDocuments.Common;
using DSMServiceDocuments.Configuration;
using DSMServiceDocuments.CrystalReport;
using DSMServiceDocuments.Data;
using DSMUtilities;


using DSMServiceDocuments.DocumentGeneration.V2;

namespace DSMServiceDocuments.DocumentGeneration
{
	internal abstract class ServiceDocumentBase : IDisposable
	{
		/// <summary>
		/// These proxies are static, so each one is created once for the type and shared by every
		/// document instance.
		/// </summary>
		internal static readonly IProxy<IEventTypeProcess> EventTypeProcessProxy = Proxy.Current.Factory.CreateProxy<IEventTypeProcess>();
		internal static readonly IProxy<IServiceDocumentQueueProcess> ServiceDocumentQueueProxy = Proxy.Current.Factory.CreateProxy<IServiceDocumentQueueProcess>();
		internal static readonly IProxy<IServiceDocumentTypeProcess> ServiceDocumentTypeProcessProxy = Proxy.Current.Factory.CreateProxy<IServiceDocumentTypeProcess>();
		internal static readonly IProxy<IServiceEventProcess> ServiceEventProxy = Proxy.Current.Factory.CreateProxy<IServiceEventProcess>();

		/// <summary>
		/// Written into the DocumentLocation of each service event created in CreateServiceEvents.
		/// </summary>
		public const string DocumentLocation = "DocRepository";

		/// <summary>
		/// Joined with the definition's Title to form the event type name that CreateServiceEvents
		/// looks up, e.g. Title "Calibration" gives "Report Performed: Calibration".
		/// </summary>
		public const string ServiceEventPrefix = "Report Performed: ";

		/// <summary>
		/// Placed between ServiceDocumentName and the input file's extension, so document "ABC"
		/// with input "in.json" gets the data file "ABC-data.json".
		/// </summary>
		public const string DataFileSuffix = "-data";

		/// <summary>
		/// One shared serializer reads JSON input in LoadAndValidateInputFile and writes JSON data
		/// files in StoreDataFile.
		/// </summary>
		public static JsonSerializer JsonSerializer = JsonSerializer.CreateDefault();

		private readonly object lockingObject = new object();

        /// <summary>
        /// A non-blank DocumentId on the queue entry is reused as the name, so regenerating a
        /// queued document overwrites the same files; otherwise a new unique name is requested for
        /// the definition's Name.
        /// </summary>
        protected ServiceDocumentBase(IServiceDocumentQueue inputServiceDocumentFile, ServiceDocument serviceDocumentDefinition, ServiceDocumentConfiguration serviceDocumentConfiguration, bool isSapEnabled)
		{
			ServiceDocumentDefinition = serviceDocumentDefinition;
			ReportStorageConfiguration = new ReportStorageConfiguration(ServiceDocumentDefinition.Name);

			InputServiceDocumentFile = inputServiceDocumentFile;
            ServiceDocumentConfiguration = serviceDocumentConfiguration;
			IsSapEnabled = isSapEnabled;

			ServiceDocumentName = string.IsNullOrWhiteSpace(InputServiceDocumentFile.DocumentId) ? ServiceDocumentReportGenerator.GetNextUniqueDocumentName(ServiceDocumentDefinition.Name) : InputServiceDocumentFile.DocumentId;
		}

		public string ServiceDocumentName
		{
			get;
		}

		public IServiceDocumentQueue InputServiceDocumentFile
		{
			get;
		}

		/// <summary>
		/// Generate sets this before rendering starts; PrintGeneratedDocument(string) checks that a
		/// file exists at this path.
		/// </summary>
		public virtual string GeneratedReportFilePath
		{
			get;
			protected set;
		}

		private ReportStorageConfiguration ReportStorageConfiguration
		{
			get;
		}

		/// <summary>
		/// Builds a new XmlSerializer on every access.
		/// </summary>
		public static XmlSerializer ServiceDocumentDataSerializer => new XmlSerializer(typeof(ServiceDocumentData));

		/// <summary>
		/// Holds an XmlDocument for XML input or the untyped JSON deserializer result for JSON
		/// input; LoadAndValidateInputFile sets it.
		/// </summary>
		protected object InputFile
		{
			get;
			private set;
		}

		protected bool IsSapEnabled
		{
			get;
		}

		protected ServiceDocumentData OutputServiceDocument
		{
			get;
			set;
		}

		protected ServiceDocumentConfiguration ServiceDocumentConfiguration
		{
			get;
		}

		protected ServiceDocument ServiceDocumentDefinition
		{
			get;
		}


		/// <summary>
		/// Only drops the reference to the loaded input; the queue entry and generated files are
		/// left untouched.
		/// </summary>
		public void Dispose()
		{
			InputFile = null;
		}

		public virtual void Generate(string userName, GenerationConfiguration configuration, ExportFormatType formatType)
		{
			// The folders are created before any path is used, so every later write targets an
			// existing directory.
			InitializeReportStorage(new[]
			{
                ReportStorageConfiguration.ReportStorageLocationPath,
                ReportStorageConfiguration.TempReportStorageFolderPath,
				ReportStorageConfiguration.ServiceDocumentStorageLocationPath,
                ReportStorageConfiguration.ServiceDocumentReadableStorageLocationPath,
				ReportStorageConfiguration.ServiceDocumentDataFileStorageLocationPath,
			});

			// For example, name "ABC" with PortableDocFormat gives "ABC.pdf" under the service
			// document storage folder.
			var reportFileFullPath = Path.Combine(ReportStorageConfiguration.ServiceDocumentStorageLocationPath, ServiceDocumentName + "." + GetExtension(formatType));
			GeneratedReportFilePath = reportFileFullPath;

			var dataFileFullPath = Path.Combine(ReportStorageConfiguration.ServiceDocumentDataFileStorageLocationPath, ServiceDocumentName + DataFileSuffix + GetDataFileExtension(InputServiceDocumentFile));

			// true renders the technician signature into the stored report; this step also fills
			// OutputServiceDocument, which the following steps read.
			GenerateAndStoreReport(userName, true, configuration, formatType, reportFileFullPath);
			StoreDataFile(dataFileFullPath);
			CopyGeneratedReportToStorage(reportFileFullPath,GetExtension(formatType));
			// The queue is saved before the events are created, so a missing event type throws
			// only after the queue entry already points to the new files.
			UpdatePdfServiceDocumentToQueue(reportFileFullPath, dataFileFullPath);
			CreateServiceEvents(userName);
		}

		/// <summary>
		/// Throws unless a file exists at GeneratedReportFilePath, which in practice means Generate
		/// has already written the report.
		/// </summary>
		public void PrintGeneratedDocument(string printerName)
		{
			if (!File.Exists(GeneratedReportFilePath))
			{
				throw new NullReferenceException("Document was not generated yet. Please use one of Generate methods before calling this method");
			}
			PrintGeneratedDocument(GeneratedReportFilePath, printerName);
		}

		public virtual void PrintGeneratedDocumentWithoutTechnicianSignature(string printerName, string userName, GenerationConfiguration configuration, ExportFormatType fileFormatType)
		{
			// GetTempFileName creates an empty ".tmp" file, and its extension is swapped for the
			// export one, e.g. "tmp1A.tmp" becomes "tmp1A.pdf". That leaves two files to delete.
			var generatedDocumentPath = Path.GetTempFileName();
			var fileInfo = new FileInfo(generatedDocumentPath);
            generatedDocumentPath = generatedDocumentPath.Replace(fileInfo.Extension, "." + GetExtension(fileFormatType));
			try
			{
				// Renders without the technician signature into the temporary path; nothing goes
				// to the repository, the queue paths or the service events.
				GenerateAndStoreReport(userName, false, configuration, fileFormatType, generatedDocumentPath);
				PrintGeneratedDocument(generatedDocumentPath, printerName);
				File.Delete(generatedDocumentPath);
			}
			finally
			{
				// The empty ".tmp" file that GetTempFileName created.
				File.Delete(fileInfo.FullName);
			}
		}

		/// <summary>
		/// By default no extra translations are added; subclasses return pairs that are passed to
		/// BuildDataSetFromXML.
		/// </summary>
		protected virtual Dictionary<string, string> CreateAdditionalTranslationsDictionary(string userName, string selectedLanguage)
		{
			return new Dictionary<string, string>();
		}

		/// <summary>
		/// The default ignores reportType and builds the report from the configured definition file
		/// and the translation file in the configuration directory.
		/// </summary>
		protected virtual ReportDocument CreateCrystalReportDocument(DataSet data, string reportType, ReportTranslation selectedLanguage)
		{
			return CrystalReportBaseUtility.CreateCrystalReport(
				ServiceDocumentConfiguration.CrystalReportFileDefinitionPath,
                Path.Combine(ServiceDocumentConfiguration.ReportConfigurationDirectory, selectedLanguage.FileName),
				data);
		}

		/// <summary>
		/// The default ignores rootDataSet and adds only the repeater dataset.
		/// </summary>
		protected virtual IEnumerable<DataSet> GetAdditionalDataSets(DataSet rootDataSet)
		{
			yield return CrystalReportUtility.BuildRepeaterDataSet();
		}

		/// <summary>
		/// The signature dataset is built with or without the technician signature, depending on
		/// the flag.
		/// </summary>
		protected virtual IEnumerable<DataSet> GetCommonDataSets(bool includeTechnicianSignature)
		{
			yield return CrystalReportUtility.BuildSignatureDataSet(includeTechnicianSignature);
		}

		/// <summary>
		/// Reads InputFile, so LoadAndValidateInputFile must run first; the result of the resolved
		/// preparation service is then applied on top.
		/// </summary>
		protected virtual void InitializeOutputServiceDocument()
		{
			OutputServiceDocument = ServiceDocumentData.InitializeServiceDocument(InputFile, IsSapEnabled, InputServiceDocumentFile);

			var service = ServiceLocator.Current.GetInstance<IDocumentDataPreparationService>();
			var dataPreparationResult = service.PrepareServiceDocumentData(InputServiceDocumentFile, ServiceDocumentConfiguration);

			ApplyPreparedServiceDocumentData(dataPreparationResult);
		}


		/// <summary>
		/// Returns false and changes nothing when either object is null; otherwise it copies
		/// TransformApplied and PrintoutDefinitionInfo and returns true.
		/// </summary>
		protected virtual bool ApplyPreparedServiceDocumentData(PrepareDataDocumentResult dataPreparationResult)
		{
			if (OutputServiceDocument == null || dataPreparationResult == null)
				return false;

			OutputServiceDocument.TransformApplied = dataPreparationResult.TransformApplied;
			OutputServiceDocument.PrintoutDefinitionInfo = dataPreparationResult.PrintoutDefinitionInfo;

			return true;
		}


		private void CopyGeneratedReportToStorage(string sourceFilePath,string fileExtension)
		{
			// A non-blank proposed serial number takes precedence over the device's current one.
			var deviceSerialNumber = string.IsNullOrWhiteSpace(InputServiceDocumentFile.PrimaryDevice.ProposedSerialNumber)
				? InputServiceDocumentFile.PrimaryDevice.SerialNumber
				: InputServiceDocumentFile.PrimaryDevice.ProposedSerialNumber;
			// For example, certificate "C1", serial "S9", model "M2" and customer "Cust" give
			// "C1_S9_M2_Cust".
			var readableTitle = OutputServiceDocument.Header.CertificateID + "_" +
			                    deviceSerialNumber + "_" +
			                    InputServiceDocumentFile.PrimaryDevice.Model.Name + "_" +
			                    OutputServiceDocument.Customer.Name;

			// remove invalid characters
			readableTitle = readableTitle.RemoveInvalidFileNameCharacters();

			var readableReportLocationPath = Path.Combine(ReportStorageConfiguration.ServiceDocumentReadableStorageLocationPath, readableTitle + "." +fileExtension);
			// Overwrite is enabled, so a later document with the same readable title replaces the
			// earlier copy.
			File.Copy(sourceFilePath, readableReportLocationPath, true);
		}

		private void CreateServiceEvents(string userName)
		{
			// ToList makes a new list, so adding the primary device leaves the queue entry's
			// secondary devices unchanged; each secondary device and the primary one get one
			// event.
			var deviceList = InputServiceDocumentFile.SecondaryDevices.ToList();

			deviceList.Add(InputServiceDocumentFile.PrimaryDevice);

			var eventTitle = ServiceEventPrefix + ServiceDocumentDefinition.Title;
			// The event type is looked up once. If it does not exist, the exception is thrown
			// before any event is saved.
			var eventType = EventTypeProcessProxy.Call(x => x.GetEventTypeByName(eventTitle));
			if (eventType != null)
			{
				foreach (var device in deviceList)
				{
					// Each event is initialized by the service, filled and saved on its own, so a
					// failure part way leaves the earlier events saved.
					var serviceEvent = ServiceEventProxy.Call(x => x.InitializeServiceEvent());
					serviceEvent.Device = device;
					serviceEvent.TechnicianId = userName;
					serviceEvent.DocumentLocation = DocumentLocation;
					serviceEvent.File = ServiceDocumentName;
					serviceEvent.TimeStamp = DateTime.Now;
					serviceEvent.EventType = eventType;
					var savedServiceEvent = ServiceEventProxy.Call(x => x.SaveServiceEvent(serviceEvent, false));
				}
			}
			else
			{
				throw new ServiceEventNotDefinedException($"EventType: '{eventTitle}' does not exist ");
			}
		}

		private void GenerateAndStoreReport(string userName, bool includeTechnicianSignature, GenerationConfiguration configuration, ExportFormatType formatType, string storagePath)
		{
			var generatedReport = GenerateReport(userName, includeTechnicianSignature, configuration, formatType);
			StoreReport(generatedReport, storagePath);
		}

		/// <summary>
		/// Serializes OutputServiceDocument to XML and turns it into a DataSet using the output
		/// schema, the translation file and the extra translations. The additional datasets are
		/// merged first, then the common ones.
		/// </summary>
		private DataSet GenerateDataSetForCrystalReportEngine(string userName, ReportTranslation selectedLanguage, bool includeTechnicianSignature)
		{
			var additionalTranslations = CreateAdditionalTranslationsDictionary(userName, selectedLanguage.Language);
			
			using (var serializedOutputDocument = new StringWriter())
			{
				ServiceDocumentDataSerializer.Serialize(serializedOutputDocument, OutputServiceDocument);

                using (var rootDataSet = CrystalReportBaseUtility.BuildDataSetFromXML(serializedOutputDocument.ToString(),ServiceDocumentConfiguration.OutputSchemaFilePath, Path.Combine(ServiceDocumentConfiguration.ReportConfigurationDirectory, selectedLanguage.FileName), additionalTranslations, userName.GetApplicationSettings(), selectedLanguage.Language, "ENU"))
				{
					foreach (var additionalDataSet in GetAdditionalDataSets(rootDataSet))
					{
						rootDataSet.Merge(additionalDataSet);
					}

					foreach (var commonDataSet in GetCommonDataSets(includeTechnicianSignature))
					{
						rootDataSet.Merge(commonDataSet);
					}

					return rootDataSet;
				}
			}
		}

		/// <summary>
		/// Runs the steps in the order they depend on each other: input, output document, header,
		/// then the DataSet and the export.
		/// </summary>
		private Stream GenerateReport(string userName, bool includeTechnicianSignature, GenerationConfiguration configuration, ExportFormatType formatType)
		{
			LoadAndValidateInputFile();
			InitializeOutputServiceDocument();
			// A document-specific service provider takes its number from the queue entry;
			// otherwise the number from the configuration is used.
			LoadDataForReportHeader(configuration.IsDocumentSpecificServiceProvider ? InputServiceDocumentFile.ServiceProviderNumber : configuration.ServiceProviderNumber, configuration.Language.Language);

			// The translation is chosen by the SystemName of the queue entry's document type.
			var selectedTranslation = configuration.Language.GetTranslationForReport(InputServiceDocumentFile.ServiceDocumentType.SystemName);

			using (var rootDataSet = GenerateDataSetForCrystalReportEngine(userName, selectedTranslation, includeTechnicianSignature))
			{
                using (var report = CreateCrystalReportDocument(rootDataSet, ServiceDocumentConfiguration.ReportType, selectedTranslation))
				{
					// The exported stream is returned to the caller; the report document and the
					// DataSet are disposed when the using blocks exit.
					return report.ExportToStream(formatType);
				}
			}
		}


		public static string GetDataFileExtension(IServiceDocumentQueue documentQueue)
		{
			return GetDataFileExtension(documentQueue.FilePath);
		}


		/// <summary>
		/// The result includes the dot, e.g. "in\doc.xml" gives ".xml".
		/// </summary>
		public static string GetDataFileExtension(string filePath)
		{
			return Path.GetExtension(filePath);
		}


		/// <summary>
		/// Only four formats map to extensions. In Generate, any other format throws here after the
		/// folders have been created but before anything is rendered.
		/// </summary>
		private string GetExtension(ExportFormatType formatType)
		{
			switch (formatType)
			{
				case ExportFormatType.PortableDocFormat:
					return "pdf";
				case ExportFormatType.CrystalReport:
					return "rpt";
				case ExportFormatType.Excel:
					return "xls";
				case ExportFormatType.Xml:
					return "xml";
				default:
					throw new NotSupportedException($"Export format {formatType} is not supported");
			}
		}


		/// <summary>
		/// Creates only the folders that are missing; existing ones are left as they are.
		/// </summary>
		private void InitializeReportStorage(IEnumerable<string> folders)
		{
			foreach (var folder in folders)
			{
				if (!Directory.Exists(folder))
				{
					Directory.CreateDirectory(folder);
				}
			}
		}

		protected void LoadAndValidateInputFile()
		{
			var metadataReader = ServiceLocator.Current.GetInstance<ICertificateMetadataReader>();
			// The format is detected from the input file path by the resolved metadata reader.
			switch (metadataReader.GetCertificateDataFormat(InputServiceDocumentFile.FilePath))
			{
				case CertificateDataFormat.Xml:

					var validationErrors = new List<string>();

					using (var fileSchemaStream = new FileStream(ServiceDocumentConfiguration.SchemaFilePath, FileMode.Open, FileAccess.Read))
					using (var schemaStream = new XmlTextReader(fileSchemaStream))
					{
						var schemaSettings = new XmlReaderSettings
						{
							ValidationType = ValidationType.Schema,
						};

						// A null target namespace makes the reader take the namespace declared
						// inside the schema.
						schemaSettings.Schemas.Add(null, schemaStream);
						// Validation problems are collected rather than thrown, so loading
						// continues. Each message is numbered from 1 and carries its line and
						// position.
						schemaSettings.ValidationEventHandler += (sender, e) =>
						{
							validationErrors.Add(String.Format($"{validationErrors.Count + 1} - {e.Severity} => Line: {e.Exception.LineNumber}; Position: {e.Exception.LinePosition}; Message: {e.Message}"));
						};

						using (var input = XmlReader.Create(InputServiceDocumentFile.FilePath, schemaSettings))
						{
							var document = new XmlDocument();
							// Loading reads the whole document, which is when validation runs.
							// InputFile is set even when errors are then reported below.
							document.Load(input);
							InputFile = document;
						}
					}

					if (validationErrors.Any())
					{
						// All collected messages are reported together in one exception, one per
						// line.
						throw new XmlSchemaValidationException($"Validation of input file: '{InputServiceDocumentFile.FilePath}' failed with following details: {Environment.NewLine}{string.Join(Environment.NewLine, validationErrors)}");
					}
					break;
				case CertificateDataFormat.Json:
					using (var stream = new StreamReader(InputServiceDocumentFile.FilePath))
					using (var reader = new JsonTextReader(stream))
					{
						// JSON input is not checked against any schema.
						InputFile = JsonSerializer.Deserialize(reader);
					}
					break;
				default:
					throw new NotSupportedException($"Input file {InputServiceDocumentFile.FilePath} is of not supported type");
			}
		}

		protected void LoadDataForReportHeader(string serviceProviderId, string documentLanguage)
		{
			// The final argument is always null here.
			OutputServiceDocument.LoadDataForReportHeader(
				ServiceDocumentDefinition.Version,
				ServiceDocumentDefinition.Name,
				ServiceDocumentDefinition.ServiceTool,
				ServiceDocumentName,
				serviceProviderId,
				documentLanguage,
				null);
		}

		protected void PrintGeneratedDocument(string generatedDocumentPath, string printerName)
		{

			// The callback logs the path and marks the queue entry as printed and saves it,
			// whenever DefaultPrintPDF invokes it.
			DefaultPrintPDF.Print(generatedDocumentPath,
				(obj, args) =>
				{
					ServiceLocator.Current.GetInstance<ILogger>().Info("Printed document: " + generatedDocumentPath);

					InputServiceDocumentFile.IsPrinted = true;
					ServiceDocumentQueueProxy.Call(x => x.SaveServiceDocumentQueue(InputServiceDocumentFile));
				}, printerName);
		}

		private void StoreDataFile(string dataFileFullPath)
		{
			// The format is detected again from the input path, so the data file always matches
			// the input format.
			switch (ServiceLocator.Current.GetInstance<ICertificateMetadataReader>().GetCertificateDataFormat(InputServiceDocumentFile.FilePath))
			{
				case CertificateDataFormat.Xml:
					var settings = new XmlWriterSettings()
					{
						Indent = true,
						ConformanceLevel = ConformanceLevel.Document
					};
					var emptyNs = new XmlSerializerNamespaces();
					// An empty prefix and namespace stop the serializer from adding its default
					// xsi and xsd declarations to the root element.
					emptyNs.Add("", "");

					// An existing XML data file is deleted before the new one is written, e.g.
					// when the same document name is regenerated.
					if(File.Exists(dataFileFullPath))
					{
						File.Delete(dataFileFullPath);
					}

					using (var xmldataWriter = XmlWriter.Create(dataFileFullPath, settings))
					{
						ServiceDocumentDataSerializer.Serialize(xmldataWriter, OutputServiceDocument, emptyNs);
					}

					break;
				case CertificateDataFormat.Json:


					// StreamWriter replaces an existing file, so no delete is needed for JSON.
					using (var fileWriter=new StreamWriter(dataFileFullPath))
					using (var jsonWriter = new JsonTextWriter(fileWriter))
					{
						JsonSerializer.Serialize(jsonWriter, OutputServiceDocument);
					}
					break;
			}

		}

		private void StoreReport(Stream generatedReport, string reportStorageLocationPath)
		{
			using (var reportFileStream = File.Create(reportStorageLocationPath))
			{
				// Rewinds first, because the exported stream may be positioned at its end.
				generatedReport.Seek(0, SeekOrigin.Begin);
				generatedReport.CopyTo(reportFileStream);
			}
		}

		private void UpdatePdfServiceDocumentToQueue(string reportFileFullPath, string dataFileFullPath)
		{
			InputServiceDocumentFile.DataFilePath = dataFileFullPath;
			InputServiceDocumentFile.PdfPath = reportFileFullPath;
			InputServiceDocumentFile.DocumentId = ServiceDocumentName;

			// The document type is refreshed from the definition's Name, not taken from the type
			// already on the queue entry.
			InputServiceDocumentFile.ServiceDocumentType = ServiceDocumentTypeProcessProxy.Call(x => x.GetServiceDocumentTypeBySystemName(ServiceDocumentDefinition.Name));

			// Only an Initialized entry moves to Finished; entries in any other status keep it.
			if (InputServiceDocumentFile.Status == ServiceDocumentStatus.Initialized)
			{
				InputServiceDocumentFile.Status = ServiceDocumentStatus.Finished;
			}

			var saved = ServiceDocumentQueueProxy.Call(x => x.SaveServiceDocumentQueue(InputServiceDocumentFile));
		}
	}
}
