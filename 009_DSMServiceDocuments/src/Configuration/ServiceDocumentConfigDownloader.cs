using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using System.IO;
using VALTEMEX.Reporting.Core.ServiceDocuments;
using DSMServiceDocuments.Services;
using DSMUtilities;

namespace DSMServiceDocuments.Configuration
{
    public class ServiceDocumentConfigDownloader
    {
        // Singleton
        static ServiceDocumentConfigDownloader _instance = new ServiceDocumentConfigDownloader();
        /// <summary>
        /// Private constructor with an eagerly created static instance, so every caller shares one
        /// download history and one pair of loaded configurations.
        /// </summary>
        ServiceDocumentConfigDownloader()
        {
        }
        public static ServiceDocumentConfigDownloader Instance()
        {
            return _instance;
        }
        // End Singleton

        /// <summary>
        /// Helper class to keep track of what was downloaded in this program execution.
        /// 
        /// Because this configuration is more or less static, we want to download
        /// once on startup, cache it in memory and reuse it over and over for the duration of the program.
        /// </summary>
        class DownLoadHistory
        {
            /// <summary>
            /// DictionaryEntry is a struct compared by value, so an entry built from the same ID
            /// and version finds the stored path.
            /// </summary>
            Dictionary<DictionaryEntry, string> _svcDocDownloadHistoryHash = new Dictionary<DictionaryEntry, string>();

            /// <summary>
            /// Check if a service document has been downloaded. Returns true only IF the file is still there as well.
            /// </summary>
            public bool Has(string serviceDocID, string version)
            {
                DictionaryEntry entry = new DictionaryEntry(serviceDocID, version);
                // A recorded download no longer counts once its file has been removed from disk.
                return _svcDocDownloadHistoryHash.ContainsKey(entry) && File.Exists(_svcDocDownloadHistoryHash[entry]);
            }

            /// <summary>
            /// Add the ServiceDocumentID:Version combination to the download history.
            /// 
            /// Because the combination of ServiceDocumentID + Version uniquely identifiy a document.
            /// </summary>
            public void Add(string serviceDocID, string version, string filePath)
            {
                if (!Has(serviceDocID, version))
                {
                    _svcDocDownloadHistoryHash.Add(new DictionaryEntry(serviceDocID, version), filePath);
                }
            }
        }

        /// <summary>
        /// Configuration for service documents. This is loaded 1 time only from file on-disk,
        /// because it is mostly static.
        /// </summary>
        MasterConfiguration _currentMasterConfig;
        MasterConfiguration _newMasterConfig;
        DownLoadHistory _downloadHistory = new DownLoadHistory();

        /// <summary>
        /// Replace local version of MasterConfiguration file with
        /// a new version downloaded from server. This call is usually
        /// only necessary on application startup.
        /// </summary>
        public void DownloadLatestConfig()
        {
            // Create folders if they do not exists
            if (!Directory.Exists(ServiceDocumentsCommonConstants.ServicedocConfigFolderPath))
            {
                // Make sure both config folders exist before any file below is read or written.
                Directory.CreateDirectory(ServiceDocumentsCommonConstants.ServicedocConfigFolderPath);
            }
            if (!Directory.Exists(ServiceDocumentsCommonConstants.ServicedocConfigStageFolderPath))
            {
                Directory.CreateDirectory(ServiceDocumentsCommonConstants.ServicedocConfigStageFolderPath);
            }

            // The current configuration is loaded before the download, so it reflects the file
            // left from an earlier run.
            _currentMasterConfig = MasterConfiguration.LoadFromFile(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);

            // A download failure is rethrown, so the new configuration is not loaded and the
            // update step does not run.
            DownloadNewMasterConfigFile();
            _newMasterConfig = MasterConfiguration.LoadFromFile(ServiceDocumentsCommonConstants.NewMasterconfigFilePath);

            ServiceDocumentConfigMgr.UpdateMasterConfigurationFile();
        }

        /// <summary>
        /// Adds the name of each child element whose text parses as true. Only the first node
        /// matching the XPath is used, and no match adds nothing. Text that is not "true" or
        /// "false" makes Boolean.Parse throw.
        /// </summary>
        public void SearchXmlFileForDocs(string xPathSearch, XmlDocument xmlDoc, ref List<string> approvedReportIDList)
        {
            XmlNode nd = xmlDoc.SelectSingleNode(xPathSearch);
            if (nd != null)
            {
                foreach (XmlNode node in nd.ChildNodes)
                {
                    if (Boolean.Parse(node.InnerText))
                    {
                        approvedReportIDList.Add(node.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Returns s List of ReportIDs of the Service Docs that has been APPROVED to be seen and used by Service.
        /// </summary>
        public List<string> GetApprovedServiceDocumentIDList()
        {
            StreamReader sr = null;
            List<string> approvedReportIDList = new List<string>();

            try
            {
                // The settings file is named after the current user. If it is missing or
                // unreadable, the exception reaches the caller.
                sr = new StreamReader(StaticUtilities.LocalUserAppDataConfigPath + "\\" + Utilities.GetDsmUserName() + ".xml");
                string strEncryptedConfig = sr.ReadToEnd();
                sr.Close();

                string strConfig = VALTEMEX.Core.Encryption.Decrypt(strEncryptedConfig);

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(strConfig);

                // IDs from both applications go into one list in this order; an ID approved in
                // both appears twice.
                SearchXmlFileForDocs("//ApplicationSettings/Application[@Name='DSM']/*[@Name='Report Assignment']", xmlDoc, ref approvedReportIDList);
                SearchXmlFileForDocs("//ApplicationSettings/Application[@Name='DocGenerator']/*[@Name='Equipment Qualification']", xmlDoc, ref approvedReportIDList);
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }

            return approvedReportIDList;
        }

        void DownloadNewMasterConfigFile()
        {
            FileStream newMasterConfigFileStream = null;

            try
            {
                List<string> approvedReportIDList = GetApprovedServiceDocumentIDList();

                DSMDocumentService.File file;

                file = ServiceMgr.ServiceDocumentService.GetMasterConfiguration(approvedReportIDList.ToArray());

                // Write downloaded data into a new stage file
                newMasterConfigFileStream =
                        new FileStream(ServiceDocumentsCommonConstants.NewMasterconfigFilePath, FileMode.Create,
                          FileAccess.ReadWrite, FileShare.Read);
                byte[] data = file.Content;
                newMasterConfigFileStream.Write(data, 0, data.Length);
                newMasterConfigFileStream.Close();
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception.
                throw new Exception("Error downloading or creating Service Document Master Configuration", ex);
            }
            finally
            {
                if (newMasterConfigFileStream != null)
                {
                    newMasterConfigFileStream.Close();
                }
            }
        }
    }
}
