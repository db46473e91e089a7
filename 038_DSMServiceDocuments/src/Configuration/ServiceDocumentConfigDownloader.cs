/*
 * Downloads the latest service document master configuration into the staging folder, then hands
 * reconciliation over to ServiceDocumentConfigMgr. DownloadLatestConfig makes sure the config and
 * staging folders exist and loads the current file. It then downloads and writes the staged file
 * and calls UpdateMasterConfigurationFile, which reads that staged file, so the download has to
 * finish first. Which documents are requested comes from the user's encrypted settings file: each
 * Report Assignment or Equipment Qualification entry whose value is true is sent as an ID. A
 * single shared instance is reached through Instance().
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ClientUtilities;
using DSMServiceDocuments.Services;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Reporting.Core.ServiceDocuments;
using Utilities = DSMUtilities.Utilities;

namespace DSMServiceDocuments.Configuration
{
    //----------------------------------------------------------
    //This class handles the download of the Service Document master configuration from the document service
    //----------------------------------------------------------

    public class ServiceDocumentConfigDownloader
    {
        /// <summary>
        /// constructor is private cuz of singelton
        /// </summary>
        private ServiceDocumentConfigDownloader()
        {
            // for singletone no construction needed
        }
       
        /// <summary>
        /// singlton implementation
        /// </summary>
        private static ServiceDocumentConfigDownloader _instance = new ServiceDocumentConfigDownloader();

        /// <summary>
        /// singlton implementation
        /// </summary>
        public static ServiceDocumentConfigDownloader Instance()
        {
            return _instance;
        }

        /// <summary>
        /// Set by DownloadLatestConfig from the current and the staged file respectively, and
        /// replaced on every call.
        /// </summary>
        private MasterConfiguration _currentMasterConfig;
        private MasterConfiguration _newMasterConfig;



        /// <summary>
        /// public entry
        /// </summary>
        public void DownloadLatestConfig()
        {
            // The staging folder must exist before DownloadNewMasterConfigFile opens its
            // FileStream there, because a FileStream does not create missing folders.
            if (!Directory.Exists(ServiceDocumentsCommonConstants.ServicedocConfigFolderPath))
                Directory.CreateDirectory(ServiceDocumentsCommonConstants.ServicedocConfigFolderPath);
            if (!Directory.Exists(ServiceDocumentsCommonConstants.ServicedocConfigStageFolderPath))
                Directory.CreateDirectory(ServiceDocumentsCommonConstants.ServicedocConfigStageFolderPath);

            // Loaded before the download, so it reflects the current file as it stood before this
            // update.
            _currentMasterConfig = MasterConfiguration.LoadFromFile(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);
                   
            // Any failure here comes out as the wrapped exception from
            // DownloadNewMasterConfigFile, and the reconciliation below is then not reached.
            DownloadNewMasterConfigFile();                   
            _newMasterConfig = MasterConfiguration.LoadFromFile(ServiceDocumentsCommonConstants.NewMasterconfigFilePath);

            //Update Master Configuration
            ServiceDocumentConfigMgr.UpdateMasterConfigurationFile();
            
        }

        /// <summary>
        /// Remembers the path each service document was saved to, keyed by its ID and version.
        /// </summary>
        private class DownLoadHistory
        {
            /// <summary>
            /// DictionaryEntry is a struct, so two keys built from equal ID and version strings
            /// compare equal by value.
            /// </summary>
            private Dictionary<DictionaryEntry, string> _svcDocDownloadHistoryHash = new Dictionary<DictionaryEntry, string>();
            public bool Has(string serviceDocID, string version)
            {
                DictionaryEntry key = new DictionaryEntry(serviceDocID, version);

                // An entry whose recorded file has since been deleted from disk counts as not
                // downloaded.
                return _svcDocDownloadHistoryHash.ContainsKey(key) && File.Exists(_svcDocDownloadHistoryHash[key]);
            }

            public void Add(string serviceDocID, string version, string filePath)
            {
                // Records a path only for pairs that Has does not already report.
                if (!Has(serviceDocID, version))
                {
                    _svcDocDownloadHistoryHash.Add(new DictionaryEntry(serviceDocID, version), filePath);
                }
            }
        }

        private DownLoadHistory _downloadHistory = new DownLoadHistory();


        /// <summary>
        /// Adds the element name of every child, under the first node the XPath matches, whose text
        /// parses as true. Text such as "False" is skipped, and text that is not a boolean makes
        /// Boolean.Parse throw FormatException. If nothing matches, the list is left unchanged.
        /// </summary>
        public void SearchXmlFileForDocs(string xPathSearch, XmlDocument xmlDoc, ref List<string> approvedReportIDList)
        {
            XmlNode node = xmlDoc.SelectSingleNode(xPathSearch);
            if (node != null)
            {
                foreach (XmlNode reportAssignment in node.ChildNodes)
                {
                    if (Boolean.Parse(reportAssignment.InnerText))
                    {
                        approvedReportIDList.Add(reportAssignment.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the settings file named after the DSM user from the local app data config folder
        /// and decrypts it. IDs from the DSM report assignments and the DocGenerator equipment
        /// qualifications go into one list, so an ID approved in both places appears twice.
        /// </summary>
        public List<string> GetApprovedServiceDocumentIDList()
        {
            List<string> approvedReportIDList = new List<string>();

            StreamReader reader = null;
            try
            {
                reader = new StreamReader(
                    StaticUtilities.LocalUserAppDataConfigPath + "\\" + Utilities.GetDsmUserName() + ".xml");
                string settings = reader.ReadToEnd();
                settings = Encryption.Decrypt(settings);
                reader.Close();
                XmlDocument dsmGlobalSettingsXmlDoc = new XmlDocument();
                dsmGlobalSettingsXmlDoc.LoadXml(settings);
                SearchXmlFileForDocs(
                    @"//ApplicationSettings/Application[@Name='DSM']/*[@Name='Report Assignment']",
                    dsmGlobalSettingsXmlDoc, ref approvedReportIDList);
                SearchXmlFileForDocs(
            @"//ApplicationSettings/Application[@Name='DocGenerator']/*[@Name='Equipment Qualification']",
                    dsmGlobalSettingsXmlDoc, ref approvedReportIDList);
            }

           finally
            {
                // Closes the reader when reading or decrypting throws before the explicit Close. A
                // missing file throws from the constructor, and reader then stays null.
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return approvedReportIDList;

        }

        /// <summary>
        /// downloads the master configuration from the document service and writes it to the staging file
        /// </summary>
        private void DownloadNewMasterConfigFile()
        {
            FileStream fileStream = null;
            try
            {

                var prXsdIDs = GetApprovedServiceDocumentIDList();
                DSMDocumentService.File prXsd = ServiceMgr.ServiceDocumentService.GetMasterConfiguration(prXsdIDs.ToArray());

                fileStream = new FileStream(ServiceDocumentsCommonConstants.NewMasterconfigFilePath,
			        FileMode.Create, //Creates a new file, will replace file in folder if the file already exists
			        FileAccess.ReadWrite,
			        FileShare.Read);
                byte[] bytes = prXsd.Content;
			    fileStream.Write(bytes, 0, bytes.Length);
                fileStream.Close();
                
            }
            catch (Exception e)
            {
                // Every failure, from reading the user settings to writing the file, is rethrown
                // as one Exception that carries the original as InnerException.
                throw new Exception("Error downloading or creating Service Document Master Configuration", e);
            }
            finally
            {
                if (fileStream != null)
                    fileStream.Close();

            }
        }

    }
}
