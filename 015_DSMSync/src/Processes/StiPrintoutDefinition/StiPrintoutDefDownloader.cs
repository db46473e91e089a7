/*
 * Downloads the latest printout definition packages for each configured service document from a
 * printout definition repository, unpacks them into local folders and loads the definitions.
 * Download first looks up packages for every document in parallel and removes duplicates. It keeps
 * only those the definition manager says should be loaded, downloads and decompresses them one at
 * a time, and finally loads each resulting folder. A failure in one package is logged and raised
 * through Error instead of stopping the run, and download progress is raised through FileProgress
 * as a percentage. The repository client is created per Download call and released when the call
 * ends.
 */
using VALTEMEX.Data.Core;
using Castle.Core.Logging;
using DSMServiceDocuments.Configuration;
using DSMServiceDocuments.DocumentGeneration;
using VALTEMEX.Reporting.Core.ServiceDocuments;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using PRIRONOR.PDR.Client;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BELDAVIK.WPF.Core.Common;
using BELDAVIK.Core.Extensions;

namespace DSMSync.Processes.StiPrintoutDefinition
{
    public class StiPrintoutDefDownloader : IStiPrintoutDefDownloader
    {
        /// <summary>
        /// Defaults to a no-op logger until a logger is assigned.
        /// </summary>
        public ILogger Logger { get; set; } = NullLogger.Instance;

        private readonly IPdrClientFactory _pdrClientFactory;
        private readonly ICertPrintoutDefinitionManager _certPrintoutDefinitionManager;
        private readonly ICertPrintoutDefinitionsReader _certPrintoutDefinitionsReader;
        private readonly IPdrAddressProvider _addressProvider;
        private readonly IStiPathsProvider _stiPathsProvider;

        public StiPrintoutDefDownloader(IPdrClientFactory pdrClientFactory,
            ICertPrintoutDefinitionManager certPrintoutDefinitionManager,
            ICertPrintoutDefinitionsReader certPrintoutDefinitionsReader,
            IStiPathsProvider stiPathsProvider,
            IPdrAddressProvider addressProvider)
        {
            _pdrClientFactory = pdrClientFactory;
            _certPrintoutDefinitionManager = certPrintoutDefinitionManager;
            _certPrintoutDefinitionsReader = certPrintoutDefinitionsReader;
            _stiPathsProvider = stiPathsProvider;
            _addressProvider = addressProvider;
        }

        /// <summary>
        /// Raised for each package that fails to download, decompress or load; the run continues
        /// with the remaining packages.
        /// </summary>
        public event EventHandler<ErrorEventArgs> Error;

        /// <summary>
        /// Raised during each package download with a percentage out of 100 and a message naming
        /// the package and its version.
        /// </summary>
        public event EventHandler<FileProgressEventArgs> FileProgress;

        /// <summary>
        /// Returns the number of packages downloaded and decompressed, including any whose
        /// definitions later fail to load.
        /// </summary>
        public int Download()
        {
            var printoutDefinitionRepositoryUri = _addressProvider.GetPrintoutDefinitionRepositoryUri();

            Logger.Info("StiPrintoutDefDownloader : Starting synchronization");
            Logger.Debug($"Printout Definition repository URL: {printoutDefinitionRepositoryUri}");

            var pdrClient = _pdrClientFactory.CreateClient(printoutDefinitionRepositoryUri);
            try
            {
                // Copied to an array before the parallel loop enumerates it.
                var serviceDocuments = ServiceDocumentConfigMgr.MasterConfiguration.ServiceDocuments.ToArray();
                // A ConcurrentBag is used because the lookups below add to it from up to four
                // threads at once.
                var packageIdsBag = new ConcurrentBag<(IPackageId package, ServiceDocument serviceDocument)>();

                Parallel.ForEach(serviceDocuments, new ParallelOptions { MaxDegreeOfParallelism = 4 }, serviceDocument =>
                {
                    Logger.Debug("StiPrintoutDefDownloader : Checking certificate " + serviceDocument.Name);

                    var certName = serviceDocument.Name;
                    // Each document is checked under three names: its own name, the simple-reports
                    // prefix plus its name, and the easy-gen prefix plus its name; each latest
                    // package found is added separately.
                    var package = pdrClient.Certificates.TryGetCertificateLatestPackage(certName);
                    if (package != null)
                    {
                        packageIdsBag.Add((package, serviceDocument));
                        Logger.Debug($"StiPrintoutDefDownloader : Package for certificate {serviceDocument.Name} found: {package.PackageName} {package.PackageVersion}");
                    }
                    else
                    {
                        Logger.Debug($"StiPrintoutDefDownloader : Package for certificate {certName} not found.");
                    }

                    certName = ServiceDocumentsCommonConstants.SimpleReportsNamePrefix + serviceDocument.Name;
                    package = pdrClient.Certificates.TryGetCertificateLatestPackage(certName);
                    if (package != null)
                    {
                        packageIdsBag.Add((package, serviceDocument));
                        Logger.Debug($"StiPrintoutDefDownloader : Package for certificate {serviceDocument.Name} ({certName}) found: {package.PackageName} {package.PackageVersion}");
                    }
                    else
                    {
                        Logger.Debug($"StiPrintoutDefDownloader : Package for certificate {serviceDocument.Name} ({certName}) not found.");
                    }

                    certName = ServiceDocumentsCommonConstants.EasyGenReportsNamePrefix + serviceDocument.Name;
                    package = pdrClient.Certificates.TryGetCertificateLatestPackage(certName);
                    if (package != null)
                    {
                        packageIdsBag.Add((package, serviceDocument));
                        Logger.Debug($"StiPrintoutDefDownloader : Package for certificate {serviceDocument.Name} ({certName}) found: {package.PackageName} {package.PackageVersion}");
                    }
                    else
                    {
                        Logger.Debug($"StiPrintoutDefDownloader : Package for certificate {serviceDocument.Name} ({certName}) not found.");
                    }
                });

                var packageIds = new List<(IPackageId package, ServiceDocument serviceDocument)>();
                // Duplicates are removed by the package together with a type of 2, 1 or 0. The
                // type depends on whether the service document name starts with the easy-gen
                // prefix, the simple-reports prefix or neither. The anonymous-type key compares
                // these two members using their own equality.
                var distinctPackageIds = packageIdsBag.Distinct(p =>
                    new
                    {
                        p.package,
                        type = p.serviceDocument.Name.StartsWith(ServiceDocumentsCommonConstants.EasyGenReportsNamePrefix, StringComparison.OrdinalIgnoreCase) ? 2
                            : p.serviceDocument.Name.StartsWith(ServiceDocumentsCommonConstants.SimpleReportsNamePrefix, StringComparison.OrdinalIgnoreCase) ? 1
                            : 0
                    });

                foreach (var pkgData in distinctPackageIds)
                {
                    // Runs for every distinct package, including those the manager then skips.
                    ServiceDocumentConfigMgr.UpdateDocumentTypes(pkgData.serviceDocument);

                    var header = pkgData.package.GetPackageHeader();
                    var packageId = new PrintoutPackageId(pkgData.package.PackageName, pkgData.package.PackageVersion);

                    // The manager decides from the package name and version, the header's model
                    // version and its certificates whether this package needs loading.
                    if (_certPrintoutDefinitionManager.ShouldLoadDefinition(packageId, header.ModelVersion,
                        header.Certificates))
                    {
                        packageIds.Add(pkgData);
                    }
                }

                var compressedFileManager = ServiceLocator.Current.GetInstance<ICompressedFileManager>();
                var progresTextTemplate = TranslationDictionary.GetText("SYNC_PRINTOUTDEF_PROGR");
                var downloadedFolders = new List<string>();
                foreach (var pkg in packageIds)
                {
                    var serviceDocument = pkg.serviceDocument;
                    // Packages are downloaded one after another, blocking on each asynchronous
                    // download before the next one starts.
                    var folder = DownloadAndDecompress(pkg.package, serviceDocument,
                            progress =>
                                FileProgress?.Invoke(this,
                                    new FileProgressEventArgs(progress, 100,
                                        string.Format(progresTextTemplate,
                                            pkg.package.PackageName,
                                            pkg.package.PackageVersion))), compressedFileManager).GetAwaiter()
                        .GetResult();
                    // A null folder means the download or decompression failed and was already
                    // reported through Error.
                    if (folder != null)
                    {
                        downloadedFolders.Add(folder);
                    }
                }

                // Loading starts only after all downloads have finished.
                foreach (var folder in downloadedFolders)
                {
                    HandleLoad(folder);
                }

                // This count is of packages selected for download, which can exceed the folders
                // returned when downloads fail.
                Logger.Info(
                    $"StiPrintoutDefDownloader : Synchronization completed. Downloaded {packageIds.Count} packages.");

                return downloadedFolders.Count;
            }
            finally
            {
                // Released even when a lookup or download throws.
                _pdrClientFactory.ReleaseClient(pdrClient);
            }
        }

        /// <summary>
        /// If loading fails, the folder is deleted and Error is raised; the exception does not
        /// propagate, so the remaining folders still load.
        /// </summary>
        private void HandleLoad(string folder)
        {
            Logger.Debug("StiPrintoutDefDownloader : Loading contents of " + folder + ".");
            try
            {
                _certPrintoutDefinitionsReader.LoadDefinitions(folder, true, false);
            }
            catch (Exception e)
            {
                Logger.Error("StiPrintoutDefDownloader: Error loading printout definition from folder " + folder + ". Folder will be deleted.", e);
                DeleteFolderSafe(folder);
                Error?.Invoke(this,
                    new ErrorEventArgs("Error loading printout definition from folder", e));
            }
        }


        /// <summary>
        /// Deletes the folder recursively; a failure here is only logged, so HandleLoad still goes
        /// on to raise Error.
        /// </summary>
        private void DeleteFolderSafe(string folder)
        {
            try
            {
                Directory.Delete(folder, true);
            }
            catch (Exception e)
            {
                Logger.Error("StiPrintoutDefDownloader: Error deleting " + folder, e);
            }
        }


        /// <summary>
        /// Downloads the package into compressed.dat inside the folder from the paths provider,
        /// decompresses it in place and returns that folder. On any failure it logs, raises Error
        /// and returns null.
        /// </summary>
        private async Task<string> DownloadAndDecompress(IPackageId package,
            ServiceDocument serviceDocument,
            Action<int> progressCallback,
            ICompressedFileManager compressedFileManager)
        {
            string filePath = null;
            try
            {
                var folderPath = _stiPathsProvider.GetPackageFolder(package.PackageName, package.PackageVersion,
                    serviceDocument);
                Directory.CreateDirectory(folderPath);
                filePath = Path.Combine(folderPath, "compressed.dat");
                Logger.Info("StiPrintoutDefDownloader : Downloading package " + package.PackageName + " " +
                            package.PackageVersion + " for " + serviceDocument.Name + " to path " + filePath);
                await package
                    .WritePackageContentToFileAsync(filePath, (totalBytes, bytesRead) =>
                        progressCallback.Invoke((int)Math.Round((double)bytesRead / totalBytes * 100)));

                compressedFileManager.Decompress(filePath, folderPath);
                Logger.Debug("StiPrintoutDefDownloader : Done handling package " + package.PackageName + "." +
                             package.PackageVersion);

                return folderPath;
            }
            catch (Exception ex)
            {
                Logger.Error(
                    $"StiPrintoutDefDownloader :: Error downloading/handling package {package.PackageName}.{package.PackageVersion}",
                    ex);
                Error?.Invoke(this,
                    new ErrorEventArgs("Error downloading/handling package", ex));
                return null;
            }
            finally
            {
                // The compressed file is removed whether or not the earlier steps succeeded,
                // leaving only what was decompressed in the folder.
                if (!string.IsNullOrEmpty(filePath) && System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                }
            }
        }
    }
}
