/*
 * Finds, downloads and records patch files for the service tools set up on the machine.
 * GetPatchFilesToDownloadByUserName asks the file service for the patch list of each enabled,
 * set-up tool. It deletes removed files from disk and from the client database, backfills database
 * records for files already on disk, and returns the files still needed. DownloadFileAsync then
 * streams one file over the DMZ client into memory, reports progress through the static
 * SetActiveProcessStatusMessage delegate, and writes the file beneath the user's app-data folder.
 * Every local path comes from GetLocalMachinePathForFile, which refuses locations outside that
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Castle.Core.Logging;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using DSMUtilities.FileDownloads;
using DSMUtilities.ServiceTool;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using Microsoft.Practices.ServiceLocation;

using ServiceProvider = DSMUtilities.Utilities.ServiceProvider;

namespace DSMSync.Processes.File
{
    internal class PatchTransfer
    {
        /// <summary>
        /// Receives the bytes read so far, the Content-Length total (0 when absent or unparsable)
        /// and the file being fetched.
        /// </summary>
        public delegate void SetActiveProcessDelegate(int currentFileDownloadAmount, int currentFileTotalFileSize,
            FileDownload file);

        /// <summary>
        /// Invoked without a null check on every tenth read of a download, so it must be assigned
        /// before any file needing ten or more reads is fetched. Otherwise the exception makes
        /// DownloadFileAsync return false.
        /// </summary>
        public static SetActiveProcessDelegate SetActiveProcessStatusMessage;

        /// <summary>
        /// Resolved once through the service locator when the class is first used.
        /// </summary>
        private static readonly ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();

        public static List<FileDownload> GetPatchFilesToDownloadByUserName(string userName,
            ServiceLifeManager serviceLifeManager)
        {
            var allPatchFilesAvailable = GetPatchFilesForServiceTools(userName, serviceLifeManager);

            var patchFilesToDownloadLookup = new List<FileDownload>();
            foreach (var patchFile in allPatchFilesAvailable)
            {
                // Each file has its own try block, so a failure is logged and that file skipped
                // while the rest are still checked.
                try
                {
                    if (patchFile.Removed)
                    {
                        DeleteFileFromFileSystem(patchFile);
                        DeleteFileDataFromClientDatabase(patchFile);
                    }

                    // For a removed file this runs after the deletion, so it re-adds a record only
                    // if the file stayed on disk because the delete failed.
                    EnsureFileIsInClientDatabaseIfExistsOnFileSystem(patchFile);

                    if (DoesPatchFileNeedDownload(patchFile)) patchFilesToDownloadLookup.Add(patchFile);
                }
                catch (Exception ex)
                {
                    logger.Error($"Could not queue patch file {patchFile.FileName} for download", ex);
                }
            }

            return patchFilesToDownloadLookup;
        }

        public static async Task<bool> DownloadFileAsync(FileDownload file)
        {
            var wasDownloadSuccessful = false;
            try
            {
                // ResponseHeadersRead completes once the headers arrive, so the body is read in
                // chunks later. The call blocks on Result until then.
                var response = FileDownloadHandler.DMZClient
                    .GetAsync(file.FullServicePath, HttpCompletionOption.ResponseHeadersRead).Result;

                // A non-success status throws here, is logged below and makes the method return
                // false without touching the disk.
                response.EnsureSuccessStatusCode();

                // The whole body is buffered in a MemoryStream before anything is written, so a
                // transfer that fails midway writes nothing to disk.
                await SaveResponseToFileSystemAsync(await DownloadResponseWithProgressUpdatesAsync(response, file),
                    file);

                wasDownloadSuccessful = true;
            }
            catch (Exception ex)
            {
                logger.Error(
                    $@"The file being downloaded, {file.FullServicePath}, failed. {
                            ex
                        }");
            }

            return wasDownloadSuccessful;
        }

        private static bool EnsureFileIsInClientDatabaseIfExistsOnFileSystem(FileDownload file)
        {
            var fileExists = DoesFileExistOnFileSystem(file);
            var fileExistsInDb = GetFileFromClientDatabase(file) != null;

            // Only adds a record that is missing; an existing record is left as it is.
            if (fileExists && !fileExistsInDb) SaveFileToClientDatabase(file);

            return fileExists;
        }

        private static bool DoesFileExistOnFileSystem(FileDownload fileThatMightExist)
        {
            return System.IO.File.Exists(GetLocalMachinePathForFile(fileThatMightExist));
        }

        private static async Task SaveResponseToFileSystemAsync(
            Stream responseFileStream,
            FileDownload fileDetails)
        {
            var localMachinePathForFile = GetLocalMachinePathForFile(fileDetails);
            // Creates any missing folders of the target path; FileMode.Create then overwrites an
            // existing file.
            Directory.CreateDirectory(Path.GetDirectoryName(localMachinePathForFile));
            using (var fileStream = new FileStream(localMachinePathForFile, FileMode.Create, FileAccess.Write))
            {
                // The buffered stream is left at its end after writing, so without this rewind
                // CopyToAsync would copy zero bytes.
                responseFileStream.Position = 0;
                await responseFileStream.CopyToAsync(fileStream);
            }
        }

        private static void DeleteFileFromFileSystem(FileDownload file)
        {
            var filePath = GetLocalMachinePathForFile(file);

            // Checks Removed again, so calling this for a file still in use does nothing. A failed
            // delete is logged, not thrown.
            if (file.Removed && System.IO.File.Exists(filePath))
            {
                try
                {
                    System.IO.File.Delete(filePath);
                }
                catch (Exception ex)
                {
                    logger.Error(
                        $@"File {filePath} is marked for removal but failed to be deleted from file system.",
                        ex);
                }
            }
        }

        private static string GetLocalMachinePathForFile(FileDownload file)
        {
            var userAppDataPath = StaticUtilities.LocalUserAppDataPath;
            var serviceTool = file.ServiceTool;

            // Path.Combine drops earlier parts when a later one is rooted, and FilePath or
            // FileName may hold .. segments, so the combined result is checked below.
            var localPath = Path.Combine(userAppDataPath, serviceTool, file.FilePath, file.FileName);

            // An empty app-data path falls back to the current directory as the base.
            var baseFullPath = Path.GetFullPath(string.IsNullOrEmpty(userAppDataPath) ? "." : userAppDataPath);
            // The trailing separator keeps a sibling folder from passing. With base C:\Data, the
            // path C:\DataOld\x.zip starts with C:\Data but not with C:\Data\.
            if (!baseFullPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseFullPath += Path.DirectorySeparatorChar;

            // The comparison ignores case. A path resolving outside the base throws
            // InvalidOperationException instead of returning.
            if (!Path.GetFullPath(localPath).StartsWith(baseFullPath, StringComparison.OrdinalIgnoreCase))
                throw new InvalidOperationException(
                    $"The location of file {file.FileName} is outside of the application data folder.");

            return localPath;
        }

        private static bool DoesPatchFileNeedDownload(FileDownload file)
        {
            var deployedVersionsAreNewer =
                DSMUtilities.Patching.PatchDeployment.IsPatchFileVersionNewerThanInstalledVersion(
                    file.ServiceTool, file.SoftwareVersionNumber);

            // All four must hold: the file is not removed, it is marked as a patch, its version is
            // newer than the one installed for its tool, and no copy is already on disk.
            return !file.Removed && file.IsPatchFile && deployedVersionsAreNewer && !DoesFileExistOnFileSystem(file);
        }

        private static IFileDownloadData GetFileFromClientDatabase(FileDownload file)
        {
            return Proxy.Current.Factory.CreateProxy<IFileDownloadDataProcess>().Call(x =>
                x.GetFileDownloadData(file.FileName));
        }

        private static IList<FileDownload> GetPatchFilesForServiceTools(string username,
            ServiceLifeManager serviceLifeManager)
        {
            var paths = ServiceToolPaths.Instance;

            // Tools must be enabled, set up and have a launch path. The per-tool lists are
            // flattened into one.
            return paths.GetServiceTools().Where(x => x.Enabled && x.Setup && !string.IsNullOrEmpty(x.LaunchPath))
                .SelectMany(tool => GetPatchFileDataFromServer(tool.Name, username, serviceLifeManager)).ToList();
        }

        private static IList<FileDownload> GetPatchFileDataFromServer(ServiceTools serviceTool,
            string technicianNumber, ServiceLifeManager serviceLifeManager)
        {
            var patchFile = new List<FileDownload>();
            try
            {
                var fileService = serviceLifeManager.InitializeServiceClient<IFileService>();

                var fileTransferType = serviceTool.GetDescription();

                // The mobile tool borrows the scanner's provider assignments, while the transfer
                // type and sequence lookup still use the original tool.
                var translatedToolName =
                    serviceTool == ServiceTools.ServiceAssistantMobile
                        ? ServiceTools.Scanner
                        : serviceTool;

                var assignedServiceProviders = DSMUtilities.Utilities.GetServiceProvidersForUser(technicianNumber, translatedToolName);
                var sequenceNumbers = GetTransferSequenceNumbersByType("PatchFile", serviceTool,
                    assignedServiceProviders);

                var language = 0;

                // The XOR keeps one build flavour. On an FT build (true ^ !endsWith) only names
                // ending in -ft.zip pass; otherwise (false ^ !endsWith) only names without that
                // ending pass.
                patchFile = fileService.GetPatchFilesAvailableForDownload(fileTransferType, language, sequenceNumbers,
                    technicianNumber).Where(x => DSMUtilities.Utilities.ConfigurationData.IsFtBuild ^ !x.FileName.EndsWith("-ft.zip", StringComparison.OrdinalIgnoreCase)).ToList();
            }
            catch (Exception ex)
            {
                // Any failure leaves the empty list, so one tool's error does not stop the lists
                // for the other tools.
                logger.Error($"Failed to get patch for service tool: {serviceTool}", ex);
            }

            return patchFile;
        }

        public static void SaveFileToClientDatabase(FileDownload file)
        {
            var fileDownloadDataProcess =
                Proxy.Current.Factory.CreateProxy<IFileDownloadDataProcess>();

            // The transform runs before the delete because it reads the existing record's Deployed
            // flag. Reversing the order would lose that flag and fall back to file.Removed.
            var clientFileData = TransformServerFileDataToClientFileData(file);

            DeleteFileDataFromClientDatabase(file);
            fileDownloadDataProcess.Call(x => x.SaveFileDownloadData(clientFileData, true));
        }

        private static IFileDownloadData TransformServerFileDataToClientFileData(FileDownload file)
        {
            var serviceTool = Proxy.Current.Factory.CreateProxy<IServiceToolProcess>()
                .Call(x => x.GetServiceToolByName(file.ServiceTool));

            var fileData = Proxy.Current.Factory.CreateProxy<IFileDownloadDataProcess>()
                .Call(x => x.InitializeFileDownloadData());

            var fileFromClientDatabase = GetFileFromClientDatabase(file);

            fileData.SequenceNumber = file.SequenceNumber;
            fileData.ServiceTool = serviceTool;
            fileData.FileName = file.FileName;
            fileData.FilePath = file.FilePath;
            fileData.StoragePath = GetLocalMachinePathForFile(file);
            // Patch files store their software version; other files store their plain version.
            fileData.Version = file.IsPatchFile ? file.SoftwareVersionNumber : file.Version;
            fileData.Description1 = file.Description1;
            fileData.Description2 = file.Description2;
            // An unset date (DateTime.MinValue) keeps the default from InitializeFileDownloadData.
            fileData.Date = file.Date != DateTime.MinValue ? file.Date : fileData.Date;
            fileData.IsPatchFile = file.IsPatchFile;
            fileData.ExecutionScript = file.ExecutionScript;
            // An existing record keeps its Deployed state; a new record starts as Deployed only
            // when the server marks the file removed.
            fileData.Deployed = fileFromClientDatabase != null ? fileFromClientDatabase.Deployed : file.Removed;
            fileData.AutoApply = file.AutoApply;

            return fileData;
        }

        private static void DeleteFileDataFromClientDatabase(FileDownload file)
        {
            try
            {
                Proxy.Current.Factory.CreateProxy<IFileDownloadDataProcess>().Call(x =>
                    x.DeleteFileDownloadData(file.FileName, file.ServiceTool));
            }
            catch (Exception ex)
            {
                // Any failure is treated as a missing record and logged at Info level; it never
                // propagates.
                logger.Info(
                    $@"File attempted to delete ({
                            file.FileName
                        }) from client database does not exist. {ex}");
            }
        }

        private static async Task<Stream> DownloadResponseWithProgressUpdatesAsync(HttpResponseMessage response, FileDownload file)
        {
            var fullFileDownloadedStream = new MemoryStream();

            using (var contentStream = await response.Content.ReadAsStreamAsync())
            {
                // A missing or unparsable Content-Length leaves bodyDownloadSize at 0, so progress
                // reports a total of 0.
                response.Content.Headers.TryGetValues("Content-Length", out var contentLength);

                var bodyDownloadSize = 0;
                int.TryParse(contentLength?.FirstOrDefault(), out bodyDownloadSize);

                long totalRead = 0;
                long totalReads = 0;

                // With 8192-byte reads, every tenth read reports progress. If each read fills the
                // buffer, the first report is at 81920 bytes and the next at 163840.
                var buffer = new byte[8192];
                var isMoreToRead = true;

                do
                {
                    var read = await contentStream.ReadAsync(buffer, 0, buffer.Length);
                    // A zero-byte read marks the end of the content stream.
                    if (read == 0)
                    {
                        isMoreToRead = false;
                    }
                    else
                    {
                        await fullFileDownloadedStream.WriteAsync(buffer, 0, read);

                        totalRead += read;
                        totalReads += 1;

                        if (totalReads % 10 == 0)
                            SetActiveProcessStatusMessage((int) totalRead, bodyDownloadSize, file);
                    }
                } while (isMoreToRead);
            }

            // The returned stream is positioned at its end; SaveResponseToFileSystemAsync rewinds
            // it before copying.
            return fullFileDownloadedStream;
        }

        /// <summary>
        /// Performs the same merge as FileSequenceNumbers.GetTransferSequenceNumbersByType, except
        /// that stored records are also given sequence 0. Every entry sent with the patch-file
        /// request therefore carries 0.
        /// </summary>
        private static List<SequenceNumberData> GetTransferSequenceNumbersByType(string type, ServiceTools serviceTool,
            List<ServiceProvider> assignedServiceProviders)
        {
            var sequenceNumbers = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>()
                .Call(x => x.GetByTypeAndServiceTool(type, serviceTool.GetDescription()))
                .Select(x => new SequenceNumberData
                {
                    SequenceNumber = 0,
                    ServiceProviderId = x.ServiceProviderId ?? "",
                    ServiceTerritory = x.Territory == null ? "" : x.Territory.ServiceTerritory,
                    ServiceTool = x.ServiceTool == null ? "" : x.ServiceTool.Name
                }).ToList();

            //New service providers can be added, in this case assume they need info from seq 0
            foreach (var serviceProvider in assignedServiceProviders)
            {
                var serviceProviderExists = false;
                if (sequenceNumbers.Count > 0)
                    foreach (var sequenceNumber in sequenceNumbers)
                    {
                        if (string.Equals(serviceProvider.ServiceProviderId, sequenceNumber.ServiceProviderId,
                            StringComparison.InvariantCultureIgnoreCase))
                            serviceProviderExists = true;
                    }

                if (!serviceProviderExists)
                {
                    var sn = new SequenceNumberData();
                    sn.SequenceNumber = 0;
                    sn.ServiceProviderId = serviceProvider.ServiceProviderId;
                    sn.ServiceTool = serviceTool.GetDescription();
                    sn.ServiceTerritory = serviceProvider.ServiceTerritory;

                    sequenceNumbers.Add(sn);
                }
            }

            return sequenceNumbers;
        }
    }
}
