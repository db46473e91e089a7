/*
 * Supports EasyGen service documents: report ids come from a global counter, and templates and
 * versions are located through the document's master XML. It also fills a placeholder dictionary
 * for report data, discovers development documents and saves generated PDF and Excel files.
 * Documents in the development group skip the master XML and read straight from the development
 * folder. Their ID holds the .xlsx file name set when they are discovered. The logger comes from
 * the service locator during type initialization, so the locator must be configured before any
 * member is first used.
 */
using Castle.Core.Logging;
using DSMApplication.Service.V1;
using DSMApplication.Service.V1.Models;
using DSMServiceDocuments.Configuration;
using DSMServiceDocuments.Data;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Reporting.Core.ServiceDocuments;
using PRIRONOR.TD.Contracts.Counters;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using UserInformation = DSMUtilities.UserInformation;
using ServiceProvider = DSMServiceDocuments.Data.ServiceProvider;
using Device = DSMApplication.Service.V1.Models.Device;

namespace DSMServiceDocuments.EasyGen
{
    public static class EasyGenHelper
    {
        /// <summary>
        /// If the service locator cannot supply an ILogger here, the type initializer fails and
        /// every later use of the class throws.
        /// </summary>
        private static readonly ILogger logger = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>();
        /// <summary>
        /// Expression-bodied, so the user name and date format are read anew on each access rather
        /// than cached.
        /// </summary>
        private static string _techId => Utilities.ConfigurationData.UserName;
        private static string _reportDateFormat => DSMServiceDocuments.Data.ServiceDocumentData.ReportDateFormat;

        /// <summary>
        /// The counter is keyed by tool name and document name, registered as global on first use,
        /// then leased and accepted at once so the value is consumed. The id is technician id,
        /// counter padded to at least three digits, month and day plus two-digit year, and document
        /// name. For example, counter 7 becomes 007 and 1234 stays 1234, since PadLeft never
        /// truncates.
        /// </summary>
        public static string CreateServiceDocumentId(ServiceDocument document)
        {
            string documentName = document.Name;
           
            ICounterService counterService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ICounterService>();
            
            // Register the counter if not already registered
            if (!counterService.IsCounterRegistered(EasyGenStatic.ServiceToolName, documentName,true))
            {
                CounterRegisterRequest request = new CounterRegisterRequest
                {
                    AppName = EasyGenStatic.ServiceToolName,
                    CounterName = documentName,
                    IsGlobal = true
                };
                counterService.RegisterCounter(request);
            }
            
            // Lease a counter value
            CounterLeaseResult leaseResult = counterService.LeaseCounterValue(EasyGenStatic.ServiceToolName, documentName, isGlobal: true);
            
            // Accept the lease to consume the counter value
            counterService.AcceptLease(leaseResult.LeaseId);

            string userId = Utilities.GetUserInformation().TechnicianId;            
            int counterValue = leaseResult.CounterValue;
            string formattedCounter = counterValue.ToString().PadLeft(3, '0');
            string datePart = DateTime.Now.ToString("MMdd") + DateTime.Now.Year.ToString().Substring(2);

            return userId + "-" + formattedCounter + "-" + datePart + "-"+ documentName;
        }

        #region

        /// <summary>
        /// For a development document the path is the development folder plus its ID, the .xlsx
        /// name. Otherwise it loads the master XML in the EasyGen folder under the document name
        /// and reads the ReportTemplate node. That node holds a file name relative to the same
        /// folder. A missing node raises NullReferenceException, and missing files throw from the
        /// loaders.
        /// </summary>
        public static byte[] LoadExcelData(ServiceDocument document)
        {
            // Load Excel Data
            string excelPath;
            if (document.Group == EasyGenStatic.DevelopmentDocumentGroup)
            {
                excelPath = EasyGenStatic.DevReportSourceFolder +"\\"+ document.ID;
            }
            else
            {
                string metafilePath = Path.Combine(ServiceDocumentsCommonConstants.GetServiceDocFolderPath(DSMUtilities.ServiceTools.EasyGen, PrintoutPackageType.EasyGen), document.Name);
                string XMLMetaFilePath = Path.Combine(metafilePath, document.Configuration.MasterFileName);
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(XMLMetaFilePath);
                XmlNode node = xmlDoc.SelectSingleNode("//ServiceDocumentDefinition/ReportTemplate");
                excelPath = Path.Combine(metafilePath, node.InnerText);
            }
            return File.ReadAllBytes(excelPath);
        }

        /// <summary>
        /// Outside development, the DocumentTemplate node names a JSON file that must deserialize
        /// to a flat string dictionary. Its "Version" entry is returned, and a missing key throws
        /// KeyNotFoundException.
        /// </summary>
        public static string LoadVersion(ServiceDocument document)
        {
            if (document.Group == EasyGenStatic.DevelopmentDocumentGroup)
            {
                return document.Version;
            }
            string metafilePath = Path.Combine(ServiceDocumentsCommonConstants.GetServiceDocFolderPath(DSMUtilities.ServiceTools.EasyGen, PrintoutPackageType.EasyGen), document.Name);
            string XMLMetaFilePath = Path.Combine(metafilePath, document.Configuration.MasterFileName);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(XMLMetaFilePath);
            XmlNode versionNode = xmlDoc.SelectSingleNode("//ServiceDocumentDefinition/DocumentTemplate");
            string jsonData= File.ReadAllText(Path.Combine(metafilePath, versionNode.InnerText));
            Dictionary<string, string> dataDictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonData);
            return dataDictionary["Version"];
        }

        /// <summary>
        /// Keys are template placeholders. Most string values are coalesced to empty, but the
        /// technician id and names are passed as given and may be null. Weighing values go through
        /// string interpolation, so missing configuration data yields empty text and numbers use
        /// the current culture. $spName is always empty. A null argument object throws
        /// NullReferenceException. Adding a key that already exists makes the initializer throw
        /// ArgumentException.
        /// </summary>
        public static Dictionary<string, string> CreateReportData(
            ServiceDocument document,
            string reportId,
            string reportVersion,
            UserInformation user,
            ServiceProvider provider,
            ICustomer customer,
            Device device
        )
        {
            return new Dictionary<string, string>
            {
                { "$reportFullName", document.Title },
                { "$reportShortName", document.Name },
                { "$reportID", reportId },
                { "$reportVersion", reportVersion },
                { "$spID", provider.ID ?? "" },
                { "$spName", "" },
                { "$spReportAddressTitle", provider.ReportAddressTitle ?? "" },
                { "$spReportAddress1", provider.ReportAddress1 ?? "" },
                { "$spReportAddress2", provider.ReportAddress2 ?? "" },
                { "$spReportAddress3", provider.ReportAddress3 ?? "" },
                { "$spReportAddress4", provider.ReportAddress4 ?? "" },
                { "$technicianID", user.TechnicianId },
                { "$technicianFirstName", user.FirstName },
                { "$technicianLastName", user.LastName},
                { "$customerID", customer.CustomerLocationNumber ?? "" },
                { "$customerName1", customer.Name ?? "" },
                { "$customerName2", customer.Name2 ?? "" },
                { "$customerName3", customer.Name3 ?? "" },
                { "$customerName4", customer.Name4 ?? "" },
                { "$customerAddress1", customer.Address1 ?? "" },
                { "$customerAddress2", customer.Address2 ?? "" },
                { "$customerAddress3", customer.Address3 ?? "" },
                { "$customerAddress4", customer.Address4 ?? "" },
                { "$customerAddress5", customer.Address5 ?? "" },
                { "$customerCity", customer.City ?? "" },
                { "$customerStateProvince", customer.StateProvince ?? "" },
                { "$customerPostalCode", customer.PostalCode ?? "" },
                { "$customerCountry", customer.Country ?? "" },
                { "$customerEmail", customer.Email ?? "" },
                { "$deviceModelName", device.ModelName ?? "" },
                { "$deviceModelType", device.ModelType ?? "" },
                { "$deviceManufacturer", device.Manufacturer ?? "" },
                { "$deviceSerialNumber", device.SerialNumber ?? "" },
                { "$deviceAssetNumber", device.AssetNumber ?? "" },
                { "$deviceFloor", device.Floor ?? "" },
                { "$deviceRoom", device.Room ?? "" },
                { "$deviceBuilding", device.Building ?? "" },

                // Device Configuration Weighing
                { "$deviceDeviceWeighingConfigConfiguration", device.DeviceConfigurationWeighingData?.Configuration ?? "" },
                { "$deviceDeviceWeighingConfigCapacity1", $"{device.DeviceConfigurationWeighingData?.Capacity1}" },
                { "$deviceDeviceWeighingConfigCapacity2", $"{device.DeviceConfigurationWeighingData?.Capacity2}" },
                { "$deviceDeviceWeighingConfigCapacity3", $"{device.DeviceConfigurationWeighingData?.Capacity3}" },
                { "$deviceDeviceWeighingConfigCapacity4", $"{device.DeviceConfigurationWeighingData?.Capacity4}" },
                { "$deviceDeviceWeighingConfigD1", $"{device.DeviceConfigurationWeighingData?.D1}" },
                { "$deviceDeviceWeighingConfigD2", $"{device.DeviceConfigurationWeighingData?.D2}" },
                { "$deviceDeviceWeighingConfigD3", $"{device.DeviceConfigurationWeighingData?.D3}" },
                { "$deviceDeviceWeighingConfigD4", $"{device.DeviceConfigurationWeighingData?.D4}" },
                { "$deviceDeviceWeighingConfigE1", $"{device.DeviceConfigurationWeighingData?.E1}" },
                { "$deviceDeviceWeighingConfigE2", $"{device.DeviceConfigurationWeighingData?.E2}" },
                { "$deviceDeviceWeighingConfigE3", $"{device.DeviceConfigurationWeighingData?.E3}" },
                { "$deviceDeviceWeighingConfigE4", $"{device.DeviceConfigurationWeighingData?.E4}" },
                { "$deviceDeviceWeighingConfigClass", device.DeviceConfigurationWeighingData?.Class ?? "" },
                { "$deviceDeviceWeighingConfigUnitOfMeasure", device.DeviceConfigurationWeighingData?.UnitOfMeasure ?? "" },
                { "$deviceDeviceWeighingConfigCellId", device.DeviceConfigurationWeighingData?.CellId ?? "" },
                { "$deviceDeviceWeighingConfigInstrumentType", device.DeviceConfigurationWeighingData?.InstrumentType ?? "" },
                { "$deviceDeviceWeighingConfigRanges", $"{device.DeviceConfigurationWeighingData?.Ranges}" },

                // == Device.ModelConfigurationWeighing ==
                { "$deviceModelWeighingConfigConfiguration", device.ModelConfigurationWeighingData?.Configuration ?? "" },
                { "$deviceModelWeighingConfigModelName", device.ModelConfigurationWeighingData?.ModelName ?? "" },
                { "$deviceModelWeighingConfigManufacturer", device.ModelConfigurationWeighingData?.Manufacturer ?? "" },

                // == Extra Technician Info ==
                { "Technician.ID", _techId },
                { "Technician.Signature", user.SignatureImage != null ? Convert.ToBase64String(user.SignatureImage) : "" },
                { "Technician.ReportDateFormat", _reportDateFormat }
            };
        }

        #endregion



        #region Utility methods
        /// <summary>
        /// File.Create overwrites any existing file at the path; the stream is disposed even when
        /// the write throws.
        /// </summary>
        public static void SaveByteArrayToFileWithFileStream(byte[] data, string filePath)
        {
            using (FileStream fs = File.Create(filePath))
            {
                fs.Write(data, 0, data.Length); // Write the data to the file
            }
        }
        #endregion

        #region Development documents

        /// <summary>
        ///  Retrieves a list of development certificates from the report source folder.
        /// </summary> 
        /// <returns>The list of development certificates</returns>
        public static List<ServiceDocument> GetDevelopmentDocuments()
        {
            // Failures are contained. An enumeration error is logged and leaves the list empty,
            // and each document that fails to load is logged and skipped. The caller receives
            // whatever loaded, possibly an empty list.
            IEnumerable<string> allDevelopmentFiles = new List<string>();
            List<ServiceDocument> serviceDocuments = new List<ServiceDocument>();
            try
            {
                // Only .xlsx names drive loading, and each must have a same-named .json beside it
                // holding the metadata.
                allDevelopmentFiles = ListDevelopmentFiles().Where(p => p.EndsWith(".xlsx"));
            }
            catch (Exception ex)
            {
                logger.Error("Could enumerate development certificate files", ex);
            }

            foreach (var filename in allDevelopmentFiles)
            {
                try
                {
                    // For example, "scale.xlsx" reads "scale.json" from the development folder.
                    string metaJSON = File.ReadAllText(EasyGenStatic.DevReportSourceFolder+ "\\" + filename.Replace(".xlsx",".json"));
                    ServiceDocument doc = CreateDevelopmentServiceDocument(filename, metaJSON);
                    serviceDocuments.Add(doc);
                }
                catch (Exception ex)
                {
                    logger.Error("Could not load development certificate " + filename, ex);
                }
            }
            return serviceDocuments;
        }

        /// <summary>
        /// The metadata must contain FullName, Version and ShortName, or KeyNotFoundException is
        /// raised and caught by the caller. FullName "Scale Check" with Version "1.2" gives the
        /// title "Scale Check - DEV(1.2)". ID keeps the .xlsx file name that LoadExcelData later
        /// opens.
        /// </summary>
        private static ServiceDocument CreateDevelopmentServiceDocument(string filename, string metaJSON)
        {
            var metaProps = JsonConvert.DeserializeObject<Dictionary<string, string>>(metaJSON);
            string title = metaProps["FullName"] + " - DEV(" + metaProps["Version"] + ")";
            string name = metaProps["ShortName"];
            string version = metaProps["Version"];
            return new ServiceDocument
            {
                Configuration = new VALTEMEX.Reporting.Core.ServiceDocuments.Configuration
                {
                    Sync = true
                },
                Version = version,
                Group = EasyGenStatic.DevelopmentDocumentGroup,
                ID = filename,
                Title = title,
                Name = name,
                ServiceTool = EasyGenStatic.ServiceToolName
            };
        }

        /// <summary>
        /// A missing folder gives an empty list. Only top-level files are listed, and the extension
        /// check is case-sensitive, so ".XLSX" is skipped. Names are stripped of the folder path
        /// and then of every backslash, so "&lt;folder&gt;\scale.xlsx" becomes "scale.xlsx".
        /// </summary>
        public static List<string> ListDevelopmentFiles()
        {
            if (!Directory.Exists(EasyGenStatic.DevReportSourceFolder))
            {
                return new List<string>();
            }
            string[] devFiles = Directory.GetFiles(EasyGenStatic.DevReportSourceFolder);
            var dir = devFiles.Where(p => p.EndsWith(".json") || p.EndsWith(".xlsx")).Select(p => p.Replace(EasyGenStatic.DevReportSourceFolder, string.Empty).Replace(@"\", string.Empty));
            return dir.ToList();
        }
        #endregion

        /// <summary>
        /// Saves the PDF and Excel data to specified file paths within a structured directory hierarchy.
        /// </summary>
        /// <param name="response">The response object containing PDF and Excel data and report ID.</param>
        /// <param name="document">The service document with metadata, used to determine folder structure and certificate ID.</param>
        /// <param name="pdfPath">Output parameter that will contain the path where the PDF was saved.</param>
        /// <param name="pdfPath2">Output parameter that will contain the path where the PDF was saved.</param>
        /// <param name="xlsxPath">Output parameter that will contain the path where the Excel file was saved.</param>
        /// <returns>void</returns>
        /// <exception cref="ArgumentNullException">Thrown when response is null or missing required data</exception>
        /// <exception cref="ArgumentException">Thrown when document name is null or empty</exception>
        public static void SaveEasyGenFiles(EasyGenReportResponse response, ServiceDocument document, out string pdfPath, out string pdfPath2, out string xlsxPath)
        {
            
            // Both the PDF and the Excel bytes are required, since all three files are written
            // below.
            if (response?.PdfData == null || response.ExcelData == null)
            {
                throw new ArgumentNullException("Response data cannot be null");
            }

            if (string.IsNullOrEmpty(document?.Name))
            {
                throw new ArgumentException("Document name cannot be null or empty");
            }

            // Get the certificate type (folder name) and cert ID (file name base)
            string certType = document.Name;
            // The report id becomes the file base name, so an existing report with the same id is
            // overwritten.
            string certID = response.ReportId;

            // Build full directory paths
            string pdfFolder = Path.Combine(EasyGenStatic.ReportPDFFolder, certType);
            string pdfFolder2 = Path.Combine(EasyGenStatic.ReportResultFolder, certType);
            // The data folder sits inside the first PDF folder, as
            // ReportPDFFolder\<name>\DataFiles.
            string dataFolder = EasyGenStatic.GetDataFilesFolder(certType); // includes "DataFiles" at the end

            // Build absolute file paths 
            pdfPath = Path.Combine(pdfFolder, certID + ".pdf");
            pdfPath2 = Path.Combine(pdfFolder2, certID + ".pdf");
            xlsxPath = Path.Combine(dataFolder, certID + ".xlsx");

            
            // Ensure directories exist
            Directory.CreateDirectory(pdfFolder);
            Directory.CreateDirectory(pdfFolder2);
            Directory.CreateDirectory(dataFolder);
            
            // Save the files
            
            SaveByteArrayToFileWithFileStream(response.PdfData, pdfPath);
            // The same PDF bytes are written twice. For document "CAL" and report id "X" this
            // gives ...\DSM\ServiceReports\EasyGen\CAL\X.pdf and
            // ...\GeneratedDocuments\ServiceReports\CAL\X.pdf. The Excel file goes to
            // ...\DSM\ServiceReports\EasyGen\CAL\DataFiles\X.xlsx.
            SaveByteArrayToFileWithFileStream(response.PdfData, pdfPath2);
            SaveByteArrayToFileWithFileStream(response.ExcelData, xlsxPath);
        }
       
    }
}
