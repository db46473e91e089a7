/*
 * Keeps the current master configuration file in step with the staged copy that the downloader
 * writes. Every read of the MasterConfiguration property runs the whole reconciliation again, so a
 * read can rewrite the current file, delete service document folders and call the document type
 * service. Both files are loaded with XmlSerializer, and a missing or unreadable file yields null.
 * When the two differ by count or by IDs, documents no longer staged are removed first, and newly
 * staged ones are added second. Each step reloads the files from disk, so it sees what the step
 * before it saved. Once the two files agree, the staging folder is emptied so that later reads
 * just return the current file.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Castle.Core.Logging;
using DSMServiceDocuments.Services;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Reporting.Core.ServiceDocuments;
using VALTEMEX.Service.Proxy;
using Microsoft.Practices.ServiceLocation;
using ServiceDocument = VALTEMEX.Reporting.Core.ServiceDocuments.ServiceDocument;

namespace DSMServiceDocuments.Configuration
{
    /// <summary>
    /// manages implementation of ServiceDocument master config 
    /// </summary>
    public static class ServiceDocumentConfigMgr
    {
        /// <summary>
        /// Created on first use by TypeFactory and then reused for the life of the process.
        /// </summary>
        private static IProxy<IServiceDocumentTypeProcess> _typeFactory;
        /// <summary>
        /// gets the master config xml after reconciling it with the staged version
        /// </summary>
        public static MasterConfiguration MasterConfiguration
        {
            // Not a cached value: each get re-reads both files and may update the current one
            // before returning it.
            get { return GetUpdatedMasterConfiguration(); }
        }

        private static IProxy<IServiceDocumentTypeProcess> TypeFactory
        {
            get { return _typeFactory ?? (_typeFactory = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceDocumentTypeProcess>()); }
        }

        private static ILogger Logger
        {
            // Resolved from the service locator on every access rather than stored.
            get { return ServiceLocator.Current.GetInstance<ILogger>(); }
        }

        public static void UpdateMasterConfigurationFile()
        {
            // The result is discarded; only the file changes made during reconciliation matter
            // here.
            GetUpdatedMasterConfiguration();

            //Update DCSR Flag
            StaticUtilities.IsDcsrEnabled = IsDcsrReportAvailable();
        }

        public static bool IsDcsrReportAvailable()
        {
            var masterConfig = MasterConfiguration;
            // Matches the name "DCSR" exactly, with case. A null configuration or a null document
            // array gives false instead of throwing.
            ServiceDocument documentConfig = masterConfig?.ServiceDocuments?.Where(s => s.Name.Equals("DCSR")).FirstOrDefault();
            if (documentConfig != null)
                return true;

            return false;
        }
        /// <summary>
        /// always get the most updated master config xml
        /// </summary>
        private static MasterConfiguration GetUpdatedMasterConfiguration()
        {
            if (!Directory.Exists(ServiceDocumentsCommonConstants.ServicedocConfigFolderPath))
                Directory.CreateDirectory(ServiceDocumentsCommonConstants.ServicedocConfigFolderPath);
            if (!Directory.Exists(ServiceDocumentsCommonConstants.ServicedocConfigStageFolderPath))
                Directory.CreateDirectory(ServiceDocumentsCommonConstants.ServicedocConfigStageFolderPath);

            MasterConfiguration mc = null;
            // Both loads return null both for a missing file and for one that fails to
            // deserialize.
            var currentMasterConfig = GetMasterConfiguration(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);
            var newMasterConfig = GetMasterConfiguration(ServiceDocumentsCommonConstants.NewMasterconfigFilePath);

            // A missing current file is replaced by an empty skeleton; an existing but unreadable
            // file is replaced only when a staged file is there to fill it again.
            if (currentMasterConfig == null && (newMasterConfig != null || !File.Exists(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath)))
            {
                // Writes an empty skeleton over the current path, so the add step below has a
                // servicedocuments element to append to.
                CreateNewMasterConfigurationFile();
                currentMasterConfig = GetMasterConfiguration(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);
            }

            // With no staged file the current configuration is returned as it is. This can be null
            // when the current file exists but cannot be read.
            if (newMasterConfig == null)
                mc = currentMasterConfig;
            else
            {
                // Check Equality
                if (!AreStagingAndCurrentMasterConfigFilesEqual())
                    UpdateMasterConfiguration();
                else
                    CleanConfigurationStagingFolder();
                // Reloaded because UpdateMasterConfiguration may have saved changes to the current
                // file.
                mc = GetMasterConfiguration(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);
            }

            return mc;
        }

        /// <summary>
        /// Compares only the number of documents and their IDs, not their contents. For example,
        /// current {A, B} against staged {A, C} has equal counts but C is missing, so the result is
        /// false. Both files must load, because the code reads their ServiceDocuments directly.
        /// </summary>
        private static bool AreStagingAndCurrentMasterConfigFilesEqual()
        {
            MasterConfiguration currentMasterConfig = GetMasterConfiguration(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);
            MasterConfiguration newMasterConfig = GetMasterConfiguration(ServiceDocumentsCommonConstants.NewMasterconfigFilePath);

            if (newMasterConfig.ServiceDocuments.Length != currentMasterConfig.ServiceDocuments.Length)
                return false;

            return newMasterConfig.ServiceDocuments.All(newSvcDocument => currentMasterConfig.HasServiceDocument(newSvcDocument.ID));
        }

        private static void UpdateMasterConfiguration()
        {
            // Deleting comes before adding, so the add step checks presence against the already
            // trimmed file.
            DeleteUnApprovedServiceDocumentsFromMasterConfiguration();
            AddNewlyApprovedServiceDocumentsToMasterConfiguration();

            // Staged documents that were skipped for version or development reasons keep the two
            // files unequal. The staged file is then kept, and the next read of
            // MasterConfiguration repeats this update.
            if (AreStagingAndCurrentMasterConfigFilesEqual())
            {
                CleanConfigurationStagingFolder();
            }
        }

        private static void CleanConfigurationStagingFolder()
        {
            // A recursive delete followed by recreating the folder leaves it empty, so the staged
            // file is gone and the next reconciliation returns the current file directly.
            Directory.Delete(ServiceDocumentsCommonConstants.ServicedocConfigStageFolderPath, true);
            Directory.CreateDirectory(ServiceDocumentsCommonConstants.ServicedocConfigStageFolderPath);
        }

        /// <summary>
        /// Copies each qualifying document's XML node from the staged file into the current file.
        /// The node is imported deeply and appended under the first servicedocuments element. The
        /// document type service is updated before each append.
        /// </summary>
        private static void AddNewlyApprovedServiceDocumentsToMasterConfiguration()
        {
            var currentMasterConfig = GetMasterConfiguration(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);
            var newMasterConfig = GetMasterConfiguration(ServiceDocumentsCommonConstants.NewMasterconfigFilePath);
            XmlDocument currentMasterConfigDoc = new XmlDocument();
            currentMasterConfigDoc.Load(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);
            XmlDocument newMasterConfigDoc = new XmlDocument();
            newMasterConfigDoc.Load(ServiceDocumentsCommonConstants.NewMasterconfigFilePath);
            int nSvcDocsAdded = 0;
            foreach (VALTEMEX.Reporting.Core.ServiceDocuments.ServiceDocument svcDocument in newMasterConfig.ServiceDocuments)
            {
                XmlNode svcDoc = newMasterConfigDoc.SelectSingleNode("//servicedocument[@id='" + svcDocument.ID + "']");
                bool bSvcDocAlreadyPresent = currentMasterConfig.HasServiceDocument(svcDocument.ID);
                // A negative result from comparing the running software version with the
                // document's DSMMinVersion is logged as not meeting the minimum DSM version, and
                // the document is skipped.
                bool bSkipSvcDocument = ClientUtilities.Utilities.CompareVersions(ClientUtilities.Utilities.SoftwareVersion, svcDocument.DSMMinVersion) < 0;
                // Only the exact attribute value "true" marks a development entry; a missing node
                // or attribute counts as not development.
                bool bDevDoc = (svcDoc == null ? null : svcDoc.Attributes?["isDev"]?.Value) == "true";
                if (!bSvcDocAlreadyPresent && !bSkipSvcDocument && !bDevDoc)
                {
                    UpdateDocumentTypes(svcDocument);
                    XmlNode importNode = currentMasterConfigDoc.ImportNode(svcDoc, true);
                    XmlNode parentNode = currentMasterConfigDoc.SelectSingleNode("//servicedocuments");
                    Logger.Debug("Adding " + svcDocument.Name + " to master configuration file");
                    parentNode.AppendChild(importNode);
                    nSvcDocsAdded++;
                }
                else
                {
                    // When several reasons apply, the log names only one: already present first,
                    // then version, then development.
                    string reason = bSvcDocAlreadyPresent ? "is already present in master configuration file" :
                        bSkipSvcDocument ? "doesn't meet the minimum DSM version" : "is a development entry";
                    Logger.Debug("Skipping addition of " + svcDocument.Name +
                                    " to master configuration file as it " + reason);
                }
            }
            if (nSvcDocsAdded > 0)
            {
                // Saved only when at least one node was added, so an all-skipped pass leaves the
                // file untouched.
                currentMasterConfigDoc.Save(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);
            }
        }

        /// <summary>
        /// Looks up the type whose SystemName matches the document Name without regard to case. If
        /// none exists, a new type is initialized through the service. Either way SystemName is set
        /// to the Name's exact casing and DisplayName to Title, and the type is saved, so each call
        /// makes two service calls, or three for a new type.
        /// </summary>
        public static void UpdateDocumentTypes(VALTEMEX.Reporting.Core.ServiceDocuments.ServiceDocument svcDocument)
        {
            var svnDocTypes = TypeFactory.Call(x => x.GetAllServiceDocumentTypes());
            if (!svnDocTypes.Any(x => x.SystemName.Equals(svcDocument.Name,StringComparison.InvariantCultureIgnoreCase)))
            {
                var newType = TypeFactory.Call(x => x.InitializeServiceDocumentType());
                newType.SystemName = svcDocument.Name;
                newType.DisplayName = svcDocument.Title;
                TypeFactory.Call(x => x.AddUpdateServiceDocumentType(newType));
            }
            else
            {
                var newType = svnDocTypes.FirstOrDefault(x => x.SystemName.Equals(svcDocument.Name,StringComparison.InvariantCultureIgnoreCase));

                newType.SystemName = svcDocument.Name;
                newType.DisplayName = svcDocument.Title;
                TypeFactory.Call(x => x.AddUpdateServiceDocumentType(newType));
            }
        }
        /// <summary>
        /// Removes from the current file every document whose ID the staged file lacks, unless its
        /// node in the current file is marked isDev="true". Its folders are deleted first.
        /// </summary>
        private static void DeleteUnApprovedServiceDocumentsFromMasterConfiguration()
        {
            MasterConfiguration currentMasterConfig = GetMasterConfiguration(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);
            MasterConfiguration newMasterConfig = GetMasterConfiguration(ServiceDocumentsCommonConstants.NewMasterconfigFilePath);
            XmlDocument currentMasterConfigDoc = new XmlDocument();
            currentMasterConfigDoc.Load(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);
            int nSvcDocsRemoved = 0;
            foreach (VALTEMEX.Reporting.Core.ServiceDocuments.ServiceDocument svcDocument in currentMasterConfig.ServiceDocuments)
            {
                if (!newMasterConfig.HasServiceDocument(svcDocument.ID))
                {
                    if (currentMasterConfigDoc.SelectSingleNode("//servicedocument[@id='" + svcDocument.ID + "']")?.Attributes?["isDev"]?.Value != "true")
                    {
                        RemoveUnApprovedServiceDocumentsFolders(svcDocument);
                        // SelectNodes catches every node carrying that ID, so duplicate entries
                        // are all removed. The counter counts removed nodes, not documents.
                        foreach (XmlNode node in currentMasterConfigDoc.SelectNodes("//servicedocument[@id='" + svcDocument.ID + "']"))
                        {
                            nSvcDocsRemoved++;
                            node.ParentNode.RemoveChild(node);
                            Logger.Debug("Removing " + svcDocument.Name + " from master configuration file");
                        }
                    }
                }
            }
            if (nSvcDocsRemoved > 0)
            {
                // Saved only when something was removed.
                currentMasterConfigDoc.Save(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);
            }
        }

        /// <summary>
        /// Deletes the document's folder in two places: the Common package folder for its service
        /// tool, and the package folder that MapServiceToolToPackage gives for that tool. Each
        /// deletion has its own try, so a failure on the first is logged and the second is still
        /// attempted. No error reaches the caller.
        /// </summary>
        private static void RemoveUnApprovedServiceDocumentsFolders(VALTEMEX.Reporting.Core.ServiceDocuments.ServiceDocument svcDocument)
        {
            // Turns the document's ServiceTool text into a ServiceTools value by name or
            // description.
            var st = svcDocument.ServiceTool.GetValueFromNameOrDescription<DSMUtilities.ServiceTools>();
            string svcAppDataPath = Path.Combine(ServiceDocumentsCommonConstants.GetServiceDocFolderPath(st, PrintoutPackageType.Common), svcDocument.Name);
            try
            {
                if (Directory.Exists(svcAppDataPath))
                {
                    Logger.Debug("Removing access to " + svcDocument.Name + " - path " + svcAppDataPath);
                    Directory.Delete(svcAppDataPath, true);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error while removing access to " + svcDocument.Name + " - path " + svcAppDataPath, ex);
            }

            svcAppDataPath = Path.Combine(ServiceDocumentsCommonConstants.GetServiceDocFolderPath(st, ServiceDocumentsCommonConstants.MapServiceToolToPackage(st)), svcDocument.Name);
            try
            {
                if (Directory.Exists(svcAppDataPath))
                {
                    Logger.Debug("Removing access to " + svcDocument.Name + " - path " + svcAppDataPath);
                    Directory.Delete(svcAppDataPath, true);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error while removing access to " + svcDocument.Name + " - path " + svcAppDataPath, ex);

            }
        }

        private static void CreateNewMasterConfigurationFile()
        {
            //Create new XML
            XmlDocument newXmlDocument = new XmlDocument();


            // Produces a UTF-8 declaration, then a masterconfiguration root with one empty
            // servicedocuments child.
            XmlDeclaration xmlDeclaration = newXmlDocument.CreateXmlDeclaration("1.0", "UTF-8", String.Empty);
            newXmlDocument.AppendChild(xmlDeclaration);

            //Create the root element
            XmlElement rootNode = newXmlDocument.CreateElement("masterconfiguration");
            XmlElement serviceDocuments = newXmlDocument.CreateElement("servicedocuments");


            rootNode.AppendChild(serviceDocuments);

            newXmlDocument.AppendChild(rootNode);

            string newFilePath = ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath;
            // Overwrites any existing current file.
            newXmlDocument.Save(newFilePath);
        }

        /// <summary>
        /// Returns null for a missing path, and also for any read or deserialization error, which
        /// is logged. FileShare.ReadWrite lets the read go ahead while another handle has the file
        /// open for writing.
        /// </summary>
        private static MasterConfiguration GetMasterConfiguration(string masterConfigFilePath)
        {
            MasterConfiguration masterConf = null;
            FileStream fs = null;
            try
            {
                System.Xml.Serialization.XmlSerializer deSer = new System.Xml.Serialization.XmlSerializer(typeof(MasterConfiguration));
                if (File.Exists(masterConfigFilePath))
                {
                    fs = new FileStream(masterConfigFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    masterConf = deSer.Deserialize(fs) as MasterConfiguration;

                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error while reading master configuration file " + masterConfigFilePath, ex);
                masterConf = null;
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }

            return masterConf;
        }

    }
}
