/*
 * Uploads queued service documents to a remote upload service. UploadCompletedDocuments fetches
 * the transfer queue, builds a DocumentManifest per item (EasyGen items from queue fields only,
 * others from the data file's certificate metadata merged with queue fields), zips it with
 * PackageToStream and sends it, all under a per-instance lock and an upload session id that is
 * always cleared afterwards. Items without EasyGen or the Sync setting are not uploaded.
 * Successful items are marked transferred, saved back to the queue and written to the activity
 * log, while one item's failure is logged without stopping the rest. File lists come from the
 * queue paths plus "_Audit" files found beside them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Castle.Core.Logging;
using DSMApplication.Service.Utilities;
using DSMServiceDocuments.Configuration;
using DSMServiceDocuments.DocumentTransfer.Manifest;
using DSMServiceDocuments.DocumentTransfer.Session;
using DSMUtilities;
using DSMUtilities.Localization;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using Microsoft.Practices.ServiceLocation;
using PRIRONOR.Certificates.Metadata;
using PRIRONOR.MimeTypes;
using DSMApplication.Service.V1.DataAccess;
using Newtonsoft.Json.Linq;
using System.IO;
using DSMServiceDocuments.DocumentTransfer.Upload;

namespace DSMServiceDocuments.DocumentTransfer;

public class ServiceDocumentUploader : IServiceDocumentUploader
{
    #region Constants

    /// <summary>
    /// Role names written into each FileManifest.Role and carried in the uploaded manifest.
    /// </summary>
    private static class FileRoles
    {
        public const string Report = "report";
        public const string MainData = "maindata";
        public const string TransformedXml = "txml";
        public const string Audit = "audit";
    }

    /// <summary>
    /// Split on '|' by EnumerateDocumentFilesFilter into one search pattern per extension.
    /// </summary>
    private const string ValidFileExtensions = ".pdf|.json|.xml";
    #endregion

    #region Fields

    /// <summary>
    /// Instance-level lock, so it serializes uploads only among callers sharing this uploader.
    /// </summary>
    private readonly object _documentUploadLock = new();

    protected IProxyFactory Factory;

    /// <summary>
    /// File-name suffixes (matched without extension, ignoring case) that make an extra file in a
    /// document's folder part of the upload, and the role each gets.
    /// </summary>
    private static readonly Dictionary<string, string> PostfixToRoleMap = new Dictionary<string, string>()
    {
        { "_Audit", FileRoles.Audit }
    };

    private readonly ILogger logger;
    private readonly IDocumentUploadService uploadService;
    private readonly ISessionIdProvider _uploadSessionProvider;
    private readonly ServiceLifeManager _serviceLifeManager;
    private readonly ICertificateMetadataReader _metadataReader;
    private readonly IDeviceDataAccessService _deviceDataAccessService;

    /// <summary>
    /// Separator string used for combining serial numbers
    /// </summary>
    public const string Separator = "|;|";

    #endregion

    #region Event and Delegates Definitions

    public event SetStatusMessageDelegate SetStatusMessage;
    public event SetProgressDelegate SetProgress;

    #endregion

    #region Constructor

    /// <summary>
    /// Resolves all dependencies at construction and fails fast with InvalidOperationException when
    /// the locator or the life manager returns null for a required service.
    /// </summary>
    public ServiceDocumentUploader(ServiceLifeManager serviceLifeManager)
    {
        Factory = Proxy.Current.Factory;

        var logger = ServiceLocator.Current.GetInstance<ILogger>();
        // Falls back to NullLogger so later logger calls need no null checks.
        this.logger = logger == null ? NullLogger.Instance : logger;

        _serviceLifeManager =
            serviceLifeManager ?? throw new ArgumentNullException(nameof(serviceLifeManager));

        // Instantiate the Upload Channel.
        uploadService = _serviceLifeManager.InitializeServiceClient<IDocumentUploadService>()
                        ?? throw new InvalidOperationException("IDocumentUploadService is null");

        _uploadSessionProvider = ServiceLocator.Current.GetInstance<ISessionIdProvider>()
                        ?? throw new InvalidOperationException("IUploadSession is null");

        _metadataReader = ServiceLocator.Current.GetInstance<ICertificateMetadataReader>()
                          ?? throw new InvalidOperationException("ICertificateMetadataReader is null");

        _deviceDataAccessService = ServiceLocator.Current.GetInstance<IDeviceDataAccessService>()
                          ?? throw new InvalidOperationException("IDeviceDataAccessService is null");
    }

    #endregion
    #region IServiceDocumentUploader implementation

    /// <summary>
    /// Processes the whole queue in one pass; items that fail or are skipped stay untransferred for
    /// a later call.
    /// </summary>
    public void UploadCompletedDocuments()
    {
        // The async upload is waited on synchronously below because await is not allowed inside a
        // lock statement.
        lock (_documentUploadLock)
        {
            try
            {
                // The session id lives for the whole pass and is cleared in the finally block even
                // if fetching the queue throws.
                _uploadSessionProvider.CreateSessionId();

                var documentQueueProxy = Factory.CreateProxy<IServiceDocumentQueueProcess>();
                var documentQueue = documentQueueProxy.Call(x => x.GetServiceDocumentQueuesToTransfer());

                var userName = DSMUtilities.Utilities.ConfigurationData.UserName;
                var totalFiles = documentQueue.Count;
                // count is 1-based so the status text reads like "1/5" for the first item.
                var count = 1;

                foreach (var item in documentQueue)
                {
                    // The per-item try/catch keeps one bad document from aborting the remaining
                    // uploads.
                    try
                    {
                        SetStatusMessage?.Invoke(
                                count,
                                totalFiles,
                                TranslationFactory.Instance.TranslationSupport.GetText("STATUS_LBL_UPLOADFILE") + "'" + item.DocumentId + "' " + count +
                                "/" + totalFiles);

                        
                        var serviceDocument = ServiceDocumentConfigMgr.MasterConfiguration[item.ServiceDocumentType.SystemName];

                        var isUploadSuccessful = false;

                        var serviceToolIsEasyGen = item.ServiceTool.Name == ServiceTools.EasyGen.ToString();
                        
                        // Only EasyGen documents or types whose configuration has Sync set are
                        // packaged and sent; for the rest isUploadSuccessful stays false and the
                        // item is left untransferred.
                        if(serviceToolIsEasyGen || serviceDocument.Configuration.Sync)
                        {
                            DocumentManifest documentManifest;
                            if (serviceToolIsEasyGen)
                            {
                                documentManifest = GenerateEasyGenDocumentManifest(item, userName);
                            }
                            else
                            {
                                documentManifest = GenerateDocumentManifest(item, userName);
                            }

                            // The zip holds the document files plus the manifest JSON; the same
                            // manifest object is also passed to Upload alongside it.
                            var dataPackage = DocumentUploadData.FromZip(documentManifest.PackageToStream());

                            var uploadResult = uploadService.Upload(documentManifest, dataPackage).GetAwaiter().GetResult();

                            if (!uploadResult)
                            {
                                logger.Error("Document Upload: Cannot upload the document: " + item.DocumentId + ".");
                            }

                            isUploadSuccessful = uploadResult;
                        }

                        if (isUploadSuccessful)
                        {
                            logger.Info("Document Upload: Document: " + item.DocumentId + " uploaded successfully");

                            // The flag is set before the save, so the retried
                            // SaveServiceDocumentQueue persists the item as transferred.
                            item.IsTransferred = true;

                            //Update the document.
                            Retry.Do(
                                () => documentQueueProxy.Call(x => x.SaveServiceDocumentQueue(item)),
                                Retry.DefaultRetryInterval);

                            // Activity logging and the progress update share one retried block, so
                            // a retry after a partial failure can raise SetProgress again for the
                            // same item.
                            Retry.Do(() =>
                            {
                                var activityLogProcess = Proxy.Current.Factory.CreateProxy<IActivityLogProcess>();

                                var serviceToolProcess = Proxy.Current.Factory.CreateProxy<IServiceToolProcess>();

                                var log = activityLogProcess.Call(x => x.InitializeActivityLog());


                                log.ServiceTool =
                                    serviceToolProcess.Call(
                                        x => x.GetServiceToolByName(ServiceTools.DSM.GetDescription()));

                                log.Message = item.ServiceTool.Name + "_Uploaded Document_" + item.DocumentId;
                                log.TimeStamp = DateTime.Now;
                                activityLogProcess.Call(x => x.SaveActivityLog(log, true));


                                // Progress is the share of items processed so far, e.g. count 3 of
                                // 4 gives round(75.0) = 75; it is reported only for successful
                                // uploads.
                                var percent = (int)Math.Round((count / (double)totalFiles) * 100.0);
                                SetProgress?.Invoke(percent);
                            }, Retry.DefaultRetryInterval);
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.Error("Document Upload: Cannot upload the document: " + item.DocumentId, ex);
                    }

                    count++;
                }

                // After the loop the status text is cleared and progress is reset to zero.
                SetStatusMessage?.Invoke(count, totalFiles, "");
                SetProgress?.Invoke(0);
            }
            finally
            {
                _uploadSessionProvider.ClearSessionId();
            }
        }
    }
    #endregion

    #region Private methods

    /// <summary>
    /// Canceled documents get metadata only from the queue entry; otherwise metadata read from
    /// DataFilePath comes first and queue values fill only keys it lacks.
    /// </summary>
    private DocumentManifest GenerateDocumentManifest(IServiceDocumentQueue item, string technicianID)
    {
        return new DocumentManifest
        {
            DocumentID = item.DocumentId,
            Canceled = item.IsCanceled,
            Meta = new MetaData
            {
                TechnicianID = technicianID,
                Map = item.IsCanceled ? GetMetaDataFromQueue(item, technicianID, string.Join(Separator, _deviceDataAccessService.GetSapIObjectsStringsFromIServiceDocumentQueueElement(item))) : MergeMetaData(GetMetaData(item.DataFilePath), GetMetaDataFromQueue(item, technicianID, string.Join(Separator, _deviceDataAccessService.GetSapIObjectsStringsFromIServiceDocumentQueueElement(item))))
            },
            Files = GetFilesManifest(item)
        };
    }

    /// <summary>
    /// Metadata for easyGen comes entirely from the queue entry, and PrimaryDevice, Customer and
    /// Model must not be null. The iObject ids go under the same "IObjectID" key as for other documents.
    /// </summary>
    public DocumentManifest GenerateEasyGenDocumentManifest(IServiceDocumentQueue item, string technicianID)
    {
        // Every key here is distinct, so the initializer cannot throw on duplicates; DateCreated
        // becomes an eight-digit year-month-day string and a null AlternateId defaults to "ENU".
        var manifest = new Dictionary<string, string>{
                { "ServiceDocumentID", item.DocumentId },
                { "ServiceDocumentType", item.ServiceDocumentType.SystemName },
                { "ServiceTool", item.ServiceTool.Name },
                { "CreateDateIso", item.DateCreated.ToString("yyyyMMdd") },
                { "TechnicianID", technicianID },
                { "IsCanceled", item.IsCanceled.ToString() },
                { "CustomerID", item.PrimaryDevice.Customer.CustomerLocationNumber },
                { "CustomerName",item.PrimaryDevice.Customer.Name },
                { "SerialNumber", !string.IsNullOrWhiteSpace(item.PrimaryDevice.ProposedSerialNumber)
                    ? item.PrimaryDevice.ProposedSerialNumber : item.PrimaryDevice.SerialNumber},
                { "Manufacturer", item.PrimaryDevice.Model.Manufacturer.Name },
                {"Model",item.PrimaryDevice.Model.Name },
                {"IObjectID", string.Join(Separator, _deviceDataAccessService.GetSapIObjectsStringsFromIServiceDocumentQueueElement(item))},
                {"DocumentLanguage",item.AlternateId ?? "ENU"},
                {"ServiceProviderID", item.ServiceProviderNumber}
            };
        var OriginalPath = item.DataFilePath;
        // With DataFilePath cleared, GetFilesManifest adds no txml entry and AddAdditionalFiles
        // does not scan that file's folder, because File.Exists returns false for null; the path
        // is restored right after.
        item.DataFilePath = null;
        var manifestFile = GetFilesManifest(item);
        item.DataFilePath = OriginalPath;
        return new DocumentManifest
        {
            DocumentID = item.DocumentId,
            Canceled = item.IsCanceled,
            Meta = new MetaData
            {
                TechnicianID = technicianID,
                Map = manifest.ToArray()
            },
            Files = manifestFile
        };
    }

    /// <summary>
    /// Entries are added in the order report, txml, maindata, then extra role files; paths that are
    /// null or empty are skipped, and Distinct drops entries FileManifest treats as equal.
    /// </summary>
    private List<FileManifest> GetFilesManifest(IServiceDocumentQueue item)
    {
        var files = new List<FileManifest>();

        if (!string.IsNullOrEmpty(item.PdfPath))
        {
            files.Add(
                new FileManifest
                {
                    Role = FileRoles.Report,
                    MimeType = GetMimeType(item.PdfPath),
                    FullName = item.PdfPath
                });
        }

        if (!string.IsNullOrEmpty(item.DataFilePath))
        {
            files.Add(
                new FileManifest
                {
                    Role = FileRoles.TransformedXml,
                    MimeType = GetMimeType(item.DataFilePath),
                    FullName = item.DataFilePath
                });
        }

        if(!string.IsNullOrEmpty(item.OriginalDataFilePath))
        {
            files.Add(
                new FileManifest
                {
                    Role = FileRoles.MainData,
                    MimeType = GetMimeType(item.OriginalDataFilePath),
                    FullName = item.OriginalDataFilePath
                });
        }

        files.AddRange(AddAdditionalFiles(item));
        return files.Distinct().ToList();
    }

    /// <summary>
    /// Takes the extension without its dot in lower case, e.g. "Report.PDF" gives "pdf", and falls
    /// back to application/octet-stream when the mapper knows none; a name without an extension
    /// makes Substring(1) throw.
    /// </summary>
    private static string GetMimeType(string fileName)
    {
        if (fileName == null)
        {
            throw new ArgumentNullException(nameof(fileName));
        }

        return
            FileExtToMimeTypeMapper.TryFindMimeTypeByExtension(
                Path.GetExtension(fileName).Substring(1).ToLowerInvariant()) ?? "application/octet-stream";
    }

    /// <summary>
    /// Collects the distinct folders of every queue path that exists on disk; lowercasing them lets
    /// the HashSet treat differently cased spellings of one folder as a single entry.
    /// </summary>
    private IEnumerable<FileManifest> AddAdditionalFiles(IServiceDocumentQueue item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        var directories = new HashSet<string>();

        if(File.Exists(item.DataFilePath))
        {
            directories.Add(Path.GetDirectoryName(item.DataFilePath).ToLowerInvariant());
        }

        if(File.Exists(item.OriginalDataFilePath))
        {
            directories.Add(Path.GetDirectoryName(item.OriginalDataFilePath).ToLowerInvariant());
        }

        if(File.Exists(item.FilePath))
        {
            directories.Add(Path.GetDirectoryName(item.FilePath).ToLowerInvariant());
        }

        if(File.Exists(item.PdfPath))
        {
            directories.Add(Path.GetDirectoryName(item.PdfPath).ToLowerInvariant());
        }

        return FindAdditionalFiles(directories, item);
    }

    /// <summary>
    /// Lazy iterator: folders are searched only when the result is enumerated, which happens in
    /// GetFilesManifest's AddRange.
    /// </summary>
    private IEnumerable<FileManifest> FindAdditionalFiles(IEnumerable<string> directories, IServiceDocumentQueue item)
    {
        foreach(var directory in directories)
        {
            // Enumerated paths start with the lowercased folder, so the ignore-case comparisons
            // below are what let them match the stored queue paths.
            foreach(var fileName in EnumerateDocumentFilesFilter(directory, item.DocumentId, ValidFileExtensions, SearchOption.TopDirectoryOnly))
            {
                // skip the main data and the pdf, they are already in the manifest.
                if (string.Equals(item.DataFilePath, fileName, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(item.OriginalDataFilePath, fileName, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(item.PdfPath, fileName, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // Files with no known suffix map to null and are dropped, so only role files such
                // as "D1_Audit.pdf" are added.
                var file = MapFile(fileName);
                if (file != null)
                {
                    yield return file;
                }
            }
        }
    }
    /// <summary>
    /// Checks the name without extension against each suffix, e.g. "D1_Audit.xml" gives "D1_Audit",
    /// which ends with "_Audit" and maps to the audit role.
    /// </summary>
    private FileManifest MapFile(string fileName)
    {
        var fnameWithoutExt = Path.GetFileNameWithoutExtension(fileName);

        foreach(var key in PostfixToRoleMap.Keys)
        {
            if (fnameWithoutExt.EndsWith(key, StringComparison.OrdinalIgnoreCase))
            {
                return new FileManifest
                {
                    FullName = fileName,
                    Role = PostfixToRoleMap[key],
                    MimeType = GetMimeType(fileName)
                };
            }
        }

        return null;
    }

    /// <summary>
    /// Builds one pattern per extension, e.g. id "D1" with ".pdf|.json|.xml" searches "D1*.pdf",
    /// "D1*.json" and "D1*.xml", and concatenates the results.
    /// </summary>
    public static IEnumerable<string> EnumerateDocumentFilesFilter(string path, string documentId, string extensionFilders, SearchOption searchOption = SearchOption.TopDirectoryOnly)
    {
        return extensionFilders.Split(',', ';', '|').SelectMany(d => Directory.EnumerateFiles(path, documentId + "*" + d, searchOption));
    }

    /// <summary>
    /// IsCanceled follows the queue item, so this source reports "True" when a document is
    /// canceled. The device keys are added only when PrimaryDevice is present.
    /// </summary>
    private static KeyValuePair<string, string>[] GetMetaDataFromQueue(IServiceDocumentQueue item, string technicianId, string sapIObjectsStrings)
    {
        // These eight keys are always present; their values can be null where the queue fields are
        // null.
        var map = new List<KeyValuePair<string, string>>
            {
                MakePair("ServiceDocumentID", item.DocumentId),
                MakePair("ServiceDocumentType", item.ServiceDocumentType.SystemName),
                MakePair("ServiceTool", item.ServiceTool.Name),
                MakePair("CreateDateIso", item.DateCreated.ToString("yyyyMMdd")),
                MakePair("TechnicianID", technicianId),
                MakePair("IsCanceled", item.IsCanceled.ToString()),
                MakePair("DocumentLanguage", item.AlternateId ?? "ENU"),
                MakePair("ServiceProviderID", item.ServiceProviderNumber)
            };

        // A device without Customer or Model would still throw on the lookups below.
        if (item.PrimaryDevice != null)
        {
            map.Add(MakePair("CustomerID", item.PrimaryDevice.Customer.CustomerLocationNumber));
            map.Add(MakePair("CustomerName", item.PrimaryDevice!.Customer.Name));
            map.Add(MakePair("SerialNumber", !String.IsNullOrWhiteSpace(item.PrimaryDevice!.ProposedSerialNumber)
                ? item.PrimaryDevice!.ProposedSerialNumber : item.PrimaryDevice!.SerialNumber));
            map.Add(MakePair("Manufacturer", item.PrimaryDevice!.Model.Manufacturer.Name));
            map.Add(MakePair("Model", item.PrimaryDevice!.Model.Name));
            map.Add(MakePair("IObjectID", sapIObjectsStrings));
        }

        return map.ToArray();
    }

    /// <summary>
    /// Keys already in primary win; an auxiliary pair is added only when no key matches ignoring
    /// case, e.g. primary "ServiceTool" blocks auxiliary "servicetool", but "IObjectID" is
    /// appended. A null primary, or a null or empty auxiliary, returns primary as is.
    /// </summary>
    private static KeyValuePair<string, string>[] MergeMetaData(KeyValuePair<string, string>[] primary, KeyValuePair<string, string>[] auxiliary)
    {
        if (primary == null || auxiliary == null || auxiliary.Length == 0)
        {
            return primary;
        }

        var metadata = primary.ToList();

        foreach (var pair in auxiliary)
        {
            // Pairs added from auxiliary are checked too, so a repeated auxiliary key is added
            // only once.
            if (!metadata.Any(kv => string.Equals(kv.Key, pair.Key, StringComparison.OrdinalIgnoreCase)))
            {
                metadata.Add(pair);
            }
        }

        return metadata.ToArray();
    }

    /// <summary>
    /// Per-device values are joined with Separator in device order; a missing GeneratedDate or
    /// customer name gives a null value, and Comments is always empty.
    /// </summary>
    private static KeyValuePair<string, string>[] MapMetadata(CertificateMetadata metadata)
    {
        return new KeyValuePair<string, string>[] {
            new KeyValuePair<string, string>("ServiceDocumentID", metadata.Header.CertificateId),
            new KeyValuePair<string, string>("ServiceDocumentType", metadata.Header.ServiceDocumentType),
            new KeyValuePair<string, string>("ServiceTool", metadata.Header.ServiceTool),
            new KeyValuePair<string, string>("DocumentLanguage", metadata.Header.DocumentLanguage.ToString()),
            new KeyValuePair<string, string>("CreateDateIso", metadata.Header.GeneratedDate?.ToString("yyyyMMdd")),
            new KeyValuePair<string, string>("TechnicianID", metadata.Header.Technician.Id),
            new KeyValuePair<string, string>("TechnicianName", metadata.Header.Technician.Name),
            new KeyValuePair<string, string>("CustomerID", metadata.Customer.Id),
            new KeyValuePair<string, string>("CustomerName", metadata.Customer.Names.FirstOrDefault()),
            new KeyValuePair<string, string>("ServiceProviderID", metadata.ServiceProvider.Id),
            new KeyValuePair<string, string>("DocumentConfigurationVersion", metadata.Header.Versions.FormVersion),
            new KeyValuePair<string, string>("SerialNumber", string.Join(Separator, metadata.Devices.Select(d => d.SerialNumber))),
            new KeyValuePair<string, string>("Manufacturer", string.Join(Separator, metadata.Devices.Select(d => d.Manufacturer))),
            new KeyValuePair<string, string>("Model", string.Join(Separator, metadata.Devices.Select(d => d.ModelName))),
            new KeyValuePair<string, string>("ModelVersion", metadata.ModelVersion),
            new KeyValuePair<string, string>("Comments", string.Empty)
        };
    }

    /// <summary>
    /// The certificate header supplies the main pairs; a "Tags" pair from the file's ReportData
    /// section is appended only if that key is not already present.
    /// </summary>
    private KeyValuePair<string, string>[] GetMetaData(string fileName)
    {
        var mapped = MapMetadata(_metadataReader.ReadCertificateMetadata(fileName, false));

        KeyValuePair<string, string>[] userMetadata =
            _metadataReader.GetCertificateDataFormat(fileName) switch
            {
                CertificateDataFormat.Xml => MapXmlReportData(),
                CertificateDataFormat.Json => MapJsonReportData(),
                _ => Array.Empty<KeyValuePair<string, string>>(),
            };

        return MergeMetaData(mapped, userMetadata);

        // Any load or parse failure is logged as a warning and gives no pairs, so a bad ReportData
        // section never stops the upload; a missing Tags node yields a "Tags" pair with a null
        // value.
        KeyValuePair<string, string>[] MapXmlReportData()
        {
            try
            {
                var doc = new XmlDocument();
                doc.Load(fileName);

                return new Dictionary<string, string>
                {
                    ["Tags"] = doc
                    .SelectSingleNode("//ReportData/Tags")?.InnerText
                }
                .Select(x => x)
                .ToArray();
            }
            catch (Exception ex)
            {
                logger?.Warn("XML ReportData mapping for upload has failed", ex);
            }

            return Array.Empty<KeyValuePair<string, string>>();
        }

        // A missing ReportData node, or values that cannot become a string dictionary, throw
        // inside the try and end as an empty result; without a "Tags" entry nothing is added.
        KeyValuePair<string, string>[] MapJsonReportData()
        {
            try
            {
                var jObject = JObject.Parse(File.ReadAllText(fileName));
                var reportDataNode = jObject["ReportData"];
                var reportData = reportDataNode
                    .ToObject<Dictionary<string, string>>();
                
                if (reportData.TryGetValue("Tags", out var tags))
                {
                    return new Dictionary<string, string>
                    {
                        ["Tags"] = tags,
                    }
                    .Select(x => x).ToArray();
                }
            }
            catch (Exception ex)
            {
                logger?.Warn("JSON ReportData mapping for upload has failed", ex);
            }

            return Array.Empty<KeyValuePair<string, string>>();
        }
    }

    private static KeyValuePair<string, string> MakePair(string key, string value) => new KeyValuePair<string, string>(key, value);
    #endregion

    #region IServiceDocumentUploader implementation

    /// <summary>
    /// Interface calls are routed to the public method, so they take the same lock and session
    /// handling.
    /// </summary>
    void IServiceDocumentUploader.UploadCompletedDocuments() => this.UploadCompletedDocuments();

    #endregion
}
