/*
 * Keeps the local master configuration of service documents in step with a staged copy, and this
 * sync runs on every read of MasterConfiguration. Each run makes sure the configuration and
 * staging folders exist, then loads the current and staged master files. When a staged file exists
 * and differs from the current one, three steps merge them in order. First, entries no longer
 * staged are removed with their folders. Next, new entries whose minimum software version is met
 * are unpacked from their staged zip and appended. Last, entries with a higher staged version are
 * unpacked again and their version attribute is raised. Each step re-reads both files from disk,
 * so it sees what the step before it saved, and the staging folder is emptied only once both lists
 * compare equal.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Castle.Core.Logging;
using ClientUtilities;
using DSMUtilities;
using ICSharpCode.SharpZipLib.Zip;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Reporting.Core.ServiceDocuments;
using VALTEMEX.Service.Proxy;
using Microsoft.Practices.ServiceLocation;

namespace DSMServiceDocuments.Configuration
{
    public class ServiceDocumentConfigMgr
    {
        /// <summary>
        /// Service proxy for document types, created on first use through TypeFactory and then
        /// reused by every later call.
        /// </summary>
        private static IProxy<IServiceDocumentTypeProcess> _typeFactory;

        private static IProxy<IServiceDocumentTypeProcess> TypeFactory
        {
            get { return _typeFactory ?? (_typeFactory = Proxy.Current.Factory.CreateProxy<IServiceDocumentTypeProcess>()); }
        }
        /// <summary>
        /// Returns the Master Configuration information
        /// </summary>
        public static MasterConfiguration MasterConfiguration
        {
            get
            {
                // Each read runs the full sync, with its file access and possible service calls,
                // so callers should keep the result in a local rather than read the property
                // again.
                return GetUpdatedMasterConfiguration();
            }
        }

        public static void UpdateMasterConfigurationFile()
        {
            GetUpdatedMasterConfiguration();
            // IsDcsrReportAvailable reads MasterConfiguration, which runs the sync a second time;
            // if the first pass emptied the staging folder, this pass only reads the current file.
            StaticUtilities.IsDcsrEnabled = IsDcsrReportAvailable();
        }
        /// <summary>
        /// Method to Validate DCSR report file is exist in current master file.
        /// </summary>
        /// <returns></returns>
        public static bool IsDcsrReportAvailable()
        {
            // The property is read once here; a null configuration, a null document array or no
            // entry named exactly "DCSR" (case-sensitive) all give false.
            if (MasterConfiguration?.ServiceDocuments?.Where(s => s.Name.Equals("DCSR"))
                 ?.FirstOrDefault() != null)
            {
                return true;
            }
            return false;
        }

        #region private methods
        /// <summary>
        /// Gets the Master Configuration, applying the staged updates when available
        /// </summary>
        /// <returns></returns>
        private static MasterConfiguration GetUpdatedMasterConfiguration()
        {
            // Both folders must exist before the master files are read or written, and before
            // CleanConfigurationStagingFolder deletes and recreates the staging folder.
            if (!Directory.Exists(ServiceDocumentsCommonConstants.ServicedocConfigFolderPath))
            {
                Directory.CreateDirectory(ServiceDocumentsCommonConstants.ServicedocConfigFolderPath);
            }
            if (!Directory.Exists(ServiceDocumentsCommonConstants.ServicedocConfigStageFolderPath))
            {
                Directory.CreateDirectory(ServiceDocumentsCommonConstants.ServicedocConfigStageFolderPath);
            }
            MasterConfiguration configuration = null;
            // GetMasterConfiguration returns null both for a missing file and for one that cannot
            // be deserialized.
            var currentMasterConfig = GetMasterConfiguration(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);
            var newMasterConfig = GetMasterConfiguration(ServiceDocumentsCommonConstants.NewMasterconfigFilePath);

            // A missing current file is replaced by an empty one, and an unreadable one only when a
            // staged file is there to fill it again, so the steps below always have a current list.
            if (currentMasterConfig == null && (newMasterConfig != null || !File.Exists(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath)))
            {
                CreateNewMasterConfigurationFile();
                currentMasterConfig = GetMasterConfiguration(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);
            }

            // With nothing staged, the current file is returned as read; if it exists but is
            // unreadable, the result is null.
            if (newMasterConfig == null)
            {
                configuration = currentMasterConfig;
            }
            else
            {
                //Update master config file only when new master config file is available
                if (!AreStagingAndCurrentMasterConfigFilesEqual())
                {
                    UpdateMasterConfiguration();
                }
                else
                {
                    CleanConfigurationStagingFolder();
                }
                // Read again from disk because the merge steps saved their edits straight to the
                // file.
                configuration = GetMasterConfiguration(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);
            }
            return configuration;
        }

        /// <summary>
        /// Compare staging and current xml xml files for changes
        /// </summary>
        /// <returns></returns>
        private static bool AreStagingAndCurrentMasterConfigFilesEqual()
        {
            // Both files are read fresh, so the result also reflects edits that the merge steps
            // have just saved.
            var currentMasterConfig = GetMasterConfiguration(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);
            var newMasterConfig = GetMasterConfiguration(ServiceDocumentsCommonConstants.NewMasterconfigFilePath);
            bool isEqual = true;

            // A different count is enough to know the lists differ, without comparing entries.
            if (newMasterConfig.ServiceDocuments.Length != currentMasterConfig.ServiceDocuments.Length)
            {
                isEqual = false;
                return isEqual;
            }

            foreach (ServiceDocument document in newMasterConfig.ServiceDocuments)
            {
                // A staged entry must be in the current list and must also equal the current entry
                // with the same ID, both under ServiceDocument's own equality.
                if (!currentMasterConfig.ServiceDocuments.Contains(document) ||
                    !currentMasterConfig.GetServiceDocument(document.ID).Equals(document))
                {
                    isEqual = false;
                    break;
                }
            }
            return isEqual;
        }

        /// <summary>
        /// Update existing master config file
        /// </summary>
        private static void UpdateMasterConfiguration()
        {
            // The order matters: removals run first, so the add step checks IDs against the
            // trimmed list. Adds run before updates, and an entry just added carries the staged
            // version, which is not greater, so it is not unpacked a second time.
            DeleteUnApprovedServiceDocumentsFromMasterConfiguration();
            AddNewlyApprovedServiceDocumentsToMasterConfiguration();
            UpdateApprovedServiceDocumentsToMasterConfiguration();

            // Entries skipped for a too-low software version or a failed unpack keep the lists
            // unequal, so the staging folder stays and the merge is tried again on the next read.
            if (AreStagingAndCurrentMasterConfigFilesEqual())
            {
                CleanConfigurationStagingFolder();
            }
        }

        /// <summary>
        /// Clean
        /// </summary>
        private static void CleanConfigurationStagingFolder()
        {
            // The recursive delete removes the staged master file and all staged zips, and the
            // folder is recreated so the next read finds it.
            Directory.Delete(ServiceDocumentsCommonConstants.ServicedocConfigStageFolderPath, true);
            Directory.CreateDirectory(ServiceDocumentsCommonConstants.ServicedocConfigStageFolderPath);
        }

        /// <summary>
        /// Matching documents in updated file so that it will copy latest version to current master file.
        /// </summary>
        private static void UpdateApprovedServiceDocumentsToMasterConfiguration()
        {
            var currentMasterConfig = GetMasterConfiguration(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);
            var newMasterConfig = GetMasterConfiguration(ServiceDocumentsCommonConstants.NewMasterconfigFilePath);

            foreach (ServiceDocument serviceDocument in newMasterConfig.ServiceDocuments)
            {
                // Document types are refreshed for every staged entry, changed or not, so their
                // display names follow the staged titles.
                UpdateDocumentTypes(serviceDocument);

                // Versions are compared as integers and must parse as such. For example, staged
                // "10" against current "9" gives 10 > 9 and an update, where a string comparison
                // would not.
                if (currentMasterConfig.HasServiceDocument(serviceDocument.ID) &&
                    int.Parse(serviceDocument.Version) > int.Parse(currentMasterConfig.Version(serviceDocument.ID)) &&
                    ClientUtilities.Utilities.CompareVersions(ClientUtilities.Utilities.SoftwareVersion, serviceDocument.DSMMinVersion) >= 0)
                {
                    // The service tool is looked up by name or description to choose the package
                    // folder to unpack into.
                    var serviceTool = serviceDocument.ServiceTool.GetValueFromNameOrDescription<ServiceTools>();
                    // A document's package is expected in the staging folder as "<Name>.zip".
                    string configZipFilePath = ServiceDocumentsCommonConstants.ServicedocConfigStageFolderPath + "\\" +
                                               serviceDocument.Name.ToString()  + ".zip";
                    if (File.Exists(configZipFilePath))
                    {
                        // The old copy under the configuration root is deleted first; the unpack
                        // below then clears its own target folder.
                        string existingServiceDocumentFilepath = ServiceDocumentsCommonConstants.ServicedocConfigFolderPath + "\\" + serviceDocument.Name;
                        if (Directory.Exists(existingServiceDocumentFilepath))
                        {
                            Directory.Delete(existingServiceDocumentFilepath, true);
                        }

                        // Only a successful unpack raises the version. A missing zip or a failed
                        // unpack leaves the old version, so the entry is seen as outdated again on
                        // the next run.
                        if (UnzipConfigZipFile(configZipFilePath, ServiceDocumentsCommonConstants.GetServiceDocFolderPath(serviceTool,PrintoutPackageType.Common) + "\\" + serviceDocument.Name))
                        {
                            XmlDocument xmlCurrentMasterConfigDoc = new XmlDocument();
                            xmlCurrentMasterConfigDoc.Load(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);
                            // Only the version attribute is rewritten; the entry's other
                            // attributes stay as they are in the current file.
                            xmlCurrentMasterConfigDoc.SelectSingleNode("//servicedocument[@id='" + serviceDocument.ID + "']").Attributes["version"].Value =
                                serviceDocument.Version;

                            xmlCurrentMasterConfigDoc.Save(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);                            
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add newly approved documents to current master file.
        /// </summary>
        private static void AddNewlyApprovedServiceDocumentsToMasterConfiguration()
        {
            var currentMasterConfig = GetMasterConfiguration(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);
            var newMasterConfig = GetMasterConfiguration(ServiceDocumentsCommonConstants.NewMasterconfigFilePath);

            foreach (ServiceDocument serviceDocument in newMasterConfig.ServiceDocuments)
            {
                // An entry is new when its ID is absent from the current list; it is added only if
                // this software's version is at least the document's minimum.
                if (!currentMasterConfig.HasServiceDocument(serviceDocument.ID) &&
                    ClientUtilities.Utilities.CompareVersions(ClientUtilities.Utilities.SoftwareVersion, serviceDocument.DSMMinVersion) >= 0)
                {
                    // The document type is registered before unpacking, so it exists even if the
                    // unpack below fails.
                    UpdateDocumentTypes(serviceDocument);
                    
                    string configZipFilePath = ServiceDocumentsCommonConstants.ServicedocConfigStageFolderPath + "\\" +
                                               serviceDocument.Name.ToString()  + ".zip";
                    // Without a zip, the entry is still appended with no unpacking; only a failed
                    // unpack skips it.
                    if (File.Exists(configZipFilePath))
                    {
                        // Documents for "DocGenerator" go to their own configuration folder, and
                        // all others go to the configuration root.
                        var serviceDocFolder = serviceDocument.ServiceTool == "DocGenerator" ? ServiceDocumentsCommonConstants.ServicedocDocgeneratorConfigFolderPath :
                                                                                               ServiceDocumentsCommonConstants.ServicedocConfigFolderPath;
                        if (!UnzipConfigZipFile(configZipFilePath, serviceDocFolder + "\\" + serviceDocument.Name))
                        {
                            continue;
                        }
                    }

                    // The current file is reloaded on each pass, so entries appended and saved on
                    // earlier passes are kept.
                    XmlDocument xmlCurrentMasterConfigDoc = new XmlDocument();
                    xmlCurrentMasterConfigDoc.Load(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);

                    XmlDocument xmlNewMaterConfigDoc = new XmlDocument();
                    xmlNewMaterConfigDoc.Load(ServiceDocumentsCommonConstants.NewMasterconfigFilePath);

                    XmlNode newDocumentNode = xmlNewMaterConfigDoc.SelectSingleNode("//servicedocument[@id='" +
                                                                                    serviceDocument.ID + "']");
                    // The staged node is imported deeply, so the appended entry carries all of its
                    // attributes and children.
                    XmlNode documentNode = xmlCurrentMasterConfigDoc.ImportNode(newDocumentNode, true);
                    XmlNode serviceDocumentsNode =
                        xmlCurrentMasterConfigDoc.SelectSingleNode("//servicedocuments");
                    serviceDocumentsNode.AppendChild(documentNode);
                    xmlCurrentMasterConfigDoc.Save(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);
                }
            }
        }

        /// <summary>
        /// Adds or updates the service document type of the given document
        /// </summary>
        /// <param name="svcDocument"></param>
        public static void UpdateDocumentTypes(ServiceDocument svcDocument)
        {
            // All types are fetched on each call, and names are matched without regard to case.
            var documentTypes = TypeFactory.Call(x => x.GetAllServiceDocumentTypes());

            if (!documentTypes.Any(x => x.SystemName.Equals(svcDocument.Name, StringComparison.InvariantCultureIgnoreCase)))
            {
                // The service supplies the new type object, which is then given the document's
                // name and title before being saved.
                var newType = TypeFactory.Call(x => x.InitializeServiceDocumentType());
                newType.SystemName = svcDocument.Name;
                newType.DisplayName = svcDocument.Title;
                TypeFactory.Call(x => x.AddUpdateServiceDocumentType(newType));
            }
            else
            {
                // An existing type is overwritten with the document's name casing and current
                // title, then saved through the same add-or-update call.
                var newType = documentTypes.FirstOrDefault(x => x.SystemName.Equals(svcDocument.Name, StringComparison.InvariantCultureIgnoreCase));
                newType.SystemName = svcDocument.Name;
                newType.DisplayName = svcDocument.Title;
                TypeFactory.Call(x => x.AddUpdateServiceDocumentType(newType));
            }
        }

        /// <summary>
        /// Remove removed document from master file.
        /// </summary>
        private static void DeleteUnApprovedServiceDocumentsFromMasterConfiguration()
        {
            // The XML is loaded once, and each removal is saved straight away while the loop walks
            // the deserialized current list.
            var currentMasterConfig = GetMasterConfiguration(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);
            var newMasterConfig = GetMasterConfiguration(ServiceDocumentsCommonConstants.NewMasterconfigFilePath);
            XmlDocument xmlCurrentMasterConfigDoc = new XmlDocument();
            xmlCurrentMasterConfigDoc.Load(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);

            foreach (var document in currentMasterConfig.ServiceDocuments)
            {
                if (!newMasterConfig.HasServiceDocument(document.ID))
                {
                    // Folders are removed before the entry is dropped; failures there are only
                    // logged, so the XML removal still happens.
                    RemoveUnApprovedServiceDocumentsFolders(document);

                    XmlNode documentNodeToDelete =
                        xmlCurrentMasterConfigDoc.SelectSingleNode("//servicedocument[@id='" + document.ID + "']");
                    documentNodeToDelete.ParentNode.RemoveChild(documentNodeToDelete);
                    xmlCurrentMasterConfigDoc.Save(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath);
                }
            }
        }

        /// <summary>
        /// Remove unnapproved documents folders 
        /// </summary>
        /// <param name="svcDocument"></param>
        private static void RemoveUnApprovedServiceDocumentsFolders(ServiceDocument svcDocument)
        {
            ServiceTools serviceTool = svcDocument.ServiceTool.GetValueFromNameOrDescription<ServiceTools>();
            // Deleted in two places, first the tool's common package folder and then its mapped
            // package folder; each has its own try/catch so one failure does not stop the other.
            string folderPath = Path.Combine(ServiceDocumentsCommonConstants.GetServiceDocFolderPath(serviceTool,PrintoutPackageType.Common),svcDocument.Name);
            try
            {
                if (Directory.Exists(folderPath))
                {
                    Directory.Delete(folderPath, true);
                }
            }
            catch (Exception ex)
            {
                var logger = ServiceLocator.Current.GetInstance<ILogger>();
                logger.Error("Error while removing access to " + svcDocument.Name + " - path " + folderPath, ex);                
            }

            folderPath = Path.Combine(ServiceDocumentsCommonConstants.GetServiceDocFolderPath(serviceTool, ServiceDocumentsCommonConstants.MapServiceToolToPackage(serviceTool)), svcDocument.Name);
            try
            {
                if (Directory.Exists(folderPath))
                {
                    Directory.Delete(folderPath, true);
                }
            }
            catch (Exception ex)
            {
                var logger = ServiceLocator.Current.GetInstance<ILogger>();
                logger.Error("Error while removing access to " + svcDocument.Name + " - path " + folderPath, ex);
            }
        }
        /// <summary>
        /// Create artifact file, first time only
        /// </summary>
        private static void CreateNewMasterConfigurationFile()
        {
            // Writes an empty skeleton of masterconfiguration holding servicedocuments, which the
            // add step appends to. It overwrites any existing current file, including an
            // unreadable one.
            XmlDocument xmlMasterConfigDoc = new XmlDocument();
            XmlDeclaration xmldecl = xmlMasterConfigDoc.CreateXmlDeclaration("1.0", "UTF-8", String.Empty);
            xmlMasterConfigDoc.AppendChild(xmldecl);

            XmlElement rootNode = xmlMasterConfigDoc.CreateElement("masterconfiguration");
            XmlElement serviceDocuments = xmlMasterConfigDoc.CreateElement("servicedocuments");
            rootNode.AppendChild(serviceDocuments);
            xmlMasterConfigDoc.AppendChild(rootNode);
            var masterConfigFilePath = ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath;
            xmlMasterConfigDoc.Save(masterConfigFilePath);
        }

        /// <summary>
        /// Unzipped the file
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="destinationFolder"></param>
        /// <returns></returns>
        private static bool UnzipConfigZipFile(string filePath, string destinationFolder)
        {
            // Returns false when anything throws, such as an unreadable zip or an entry outside
            // the target; files already written stay in place.
            bool result = true;
            ZipInputStream s = null;
            FileStream streamWriter = null;
            try
            {
                // The target is emptied first so that files left out of the new package do not
                // linger.
                if (Directory.Exists(destinationFolder))
                {
                    Directory.Delete(destinationFolder, true);
                }

                Directory.CreateDirectory(destinationFolder);
                // The trailing separator makes the prefix check exact. For example, with target
                // C:\cfg\DOC the root is "C:\cfg\DOC\", so an entry "..\x.txt" resolving to
                // C:\cfg\x.txt fails the check, and so does a path under C:\cfg\DOC2.
                string destinationRoot = Path.GetFullPath(destinationFolder).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
                s = new ZipInputStream(File.OpenRead(filePath));
                ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    // Entries with no file name part, such as directory entries, are skipped.
                    if (Path.GetFileName(theEntry.Name) != String.Empty)
                    {
                        string entryPath = Path.GetFullPath(destinationFolder + "\\" + theEntry.Name);
                        if (!entryPath.StartsWith(destinationRoot, StringComparison.OrdinalIgnoreCase))
                        {
                            throw new InvalidDataException("Zip entry is outside of the destination folder: " + theEntry.Name);
                        }

                        streamWriter = File.Create(entryPath);

                        int size = 2048;
                        byte[] data = new byte[2048];
                        // Copies the current entry in 2048-byte chunks until Read returns 0 at the
                        // end of that entry.
                        while (true)
                        {
                            size = s.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                streamWriter.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }
                        streamWriter.Close();
                    }
                }

                s.Close();
            }
            catch
            {
                result = false;
            }                

            finally
            {
                // Closes streams left open when an exception cut the copy short.
                if (s != null)
                {
                    s.Close();
                }

                if (streamWriter != null)
                {
                    streamWriter.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Gets MasterConfiguration
        /// </summary>
        /// <param name="masterConfigFilePath"></param>
        /// <returns>MasterConfiguration</returns>
        private static MasterConfiguration GetMasterConfiguration(string masterConfigFilePath)
        {
            // Returns null for a missing file or any read or deserialize error, so callers test
            // for null instead of catching.
            MasterConfiguration masterConfiguration = null;
            FileStream xmlDocumentReader = null;
            {
                try
                {
                    XmlSerializer serializer =
                        new XmlSerializer(typeof(MasterConfiguration));

                    if (File.Exists(masterConfigFilePath))
                    {
                        // FileShare.ReadWrite allows the read while another handle has the file
                        // open for writing.
                        xmlDocumentReader = new FileStream(masterConfigFilePath, FileMode.Open, FileAccess.Read,
                            FileShare.ReadWrite);
                        masterConfiguration =
                            serializer.Deserialize(xmlDocumentReader) as MasterConfiguration;
                    }                    
                }
                catch
                {
                    masterConfiguration = null;
                }

                finally
                {
                    if (xmlDocumentReader != null)
                    {
                        xmlDocumentReader.Close();
                    }
                }
            }

            return masterConfiguration;
        }
        #endregion
    }
}
