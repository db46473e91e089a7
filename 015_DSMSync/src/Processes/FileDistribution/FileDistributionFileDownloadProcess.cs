/*
 * Downloads the file-distribution files the server reports as new or changed and records each
 * local copy's path and checksum. Start builds the download list through GetFilesToDownload and
 * hands it to SyncFileDistributionFiles. That method runs DownLoadFile on several tasks at once,
 * and each task adds its result to filesDownloadedTracker under a lock. The process is subscribed
 * to its own FileDownloadHandler, so the handler's OnCompleted callbacks report progress as the
 * tracker count against the total list size. Because the tracker is shared, it is cleared at the
 * start of each sync run.
 */
using VALTEMEX.Data.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DSMApplication.Service.Utilities;
using DSMSync.Processes;
using Castle.Core.Logging;
using DSMUtilities;
using DSMUtilities.FileDownloads;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using BELDAVIK.WPF.Core.Common;
using System.Collections.Concurrent;
using System.Threading;
using System.Configuration;

namespace DSMSync.Processes.FileDistribution
{
    /// <summary>
    /// Declares FileDistributionMetadataDownload as a dependency through ProcessDependencies.
    /// </summary>
    internal class FileDistributionFileDownloadProcess : ProcessBase, IObserver<IFileToDownload>
    {
        private readonly Castle.Core.Logging.ILogger logger;
        /// <summary>
        /// Upper bound for the configured parallelism; larger settings are clamped to this.
        /// </summary>
        private const int maxNumberOfTasksToRunInParallel = 10;
        private FileDownloadHandler fileDownloadHandler { get; set; }
        private List<IFD_File> fileDistributionFilesToDownload { get; set; }

        private List<IFileToDownload> filesDownloadedTracker { get; set; }
        private string LocalDirectoryFolderName = "FileDistribution";
        /// <summary>
        /// Default parallelism, used when the app setting is missing, not a number, or not
        /// positive.
        /// </summary>
        private readonly int numberOfTasksToRunInParallel = 4;

        public override string MessageKey => $"{TranslationDictionary.GetText("SYNC_FILEDISTRIBUTION_FILE")} {TranslationDictionary.GetText("SYNC_DOWNLOAD")}";
        public override ProcessTypes ProcessType => ProcessTypes.FileDistributionFileDownload;

        protected override IList<ProcessTypes> ProcessDependencies
            => new List<ProcessTypes>() { ProcessTypes.FileDistributionMetadataDownload };

        #region Messages
        private string onStartMessage
            =>
            $"{TranslationDictionary.GetText("SYNC_STARTING")} {TranslationDictionary.GetText("SYNC_FILEDISTRIBUTION_FILE")} {TranslationDictionary.GetText("SYNC_DOWNLOAD")}";

        /// <summary>
        /// The doubled braces survive interpolation as literal {0} and {1}, which string.Format
        /// fills later with the count and total.
        /// </summary>
        private string onProgressMessage
            =>
            $"{TranslationDictionary.GetText("SYNC_DOWNLOADED")} {{0}}/{{1}} {TranslationDictionary.GetText("SYNC_FILEDISTRIBUTION_FILE")}(s)";

        private string onCompleteMessage
            =>
            $"{{0}} {TranslationDictionary.GetText("SYNC_FILEDISTRIBUTION_FILE")}(s) {TranslationDictionary.GetText("SYNC_DOWNLOADED")}";

        private string noFilesToDownloadMessage
            =>
            $"{TranslationDictionary.GetText("SYNC_NO")} {TranslationDictionary.GetText("SYNC_FILEDISTRIBUTION_FILE")}s {TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD")}";

        private string onErrorMessage
            =>
            $"{TranslationDictionary.GetText("SYNC_ERROR")} {TranslationDictionary.GetText("SYNC_DOWNLOADING")} {TranslationDictionary.GetText("SYNC_FILEDISTRIBUTION_FILE")}s";
        #endregion

        public FileDistributionFileDownloadProcess(Castle.Core.Logging.ILogger logger) : base(ServiceLifeStyle.Reuse)
        {
            this.logger = logger;
            fileDownloadHandler = new FileDownloadHandler();
            fileDistributionFilesToDownload = new List<IFD_File>();
            filesDownloadedTracker = new List<IFileToDownload>();
            fileDownloadHandler.Subscribe(this);

            // Examples: a setting of "6" gives 6, "25" is clamped to 10, and "0" or a missing key
            // keeps the default 4.
            if (Int32.TryParse(ConfigurationManager.AppSettings["NumberOfFileDownloadTasksToRunInParallel"], out int numberOfTasks)
                && numberOfTasks > 0)
            {
                numberOfTasksToRunInParallel = numberOfTasks > maxNumberOfTasksToRunInParallel ? maxNumberOfTasksToRunInParallel : numberOfTasks;
            }
        }

        public override void Start(int count)
        {
            try
            {
                OnStarted(onStartMessage);
                IFileDistributionService service = InitializeServiceClient<IFileDistributionService>();

                // The list is stored in a field so that the observer's OnCompleted can read its
                // size as the progress total.
                fileDistributionFilesToDownload = GetFilesToDownload(service);

                IList<IFileToDownload> fileDownloadResults = SyncFileDistributionFiles(service, fileDistributionFilesToDownload);

                string result = GetProcessResultMessage(fileDownloadResults);
                // Success means at least one download succeeded, so an empty download list
                // finishes as not successful.
                bool successful = fileDownloadResults.Any(x => x.WasDownloadSuccessful == true);

                OnTaskbarNotification(result);
                OnCompleted(result, successful);
                logger.Info($"File Distribution Download process completed for {fileDownloadResults.Count()} files.");
            }
            catch (Exception ex)
            {
                // Any failure before or after the downloads ends here; failures of single files
                // are caught and logged inside the tasks instead.
                OnError(onErrorMessage, ex, true);
            }
        }

        private IList<IFileToDownload> SyncFileDistributionFiles(IFileDistributionService service, List<IFD_File> fileDistributionFilesToDownload)
        {
            // Empties results left over from an earlier run of this reused instance.
            filesDownloadedTracker.Clear();

            using (SemaphoreSlim concurrencySemaphore = new SemaphoreSlim(numberOfTasksToRunInParallel))
            {
                List<Task> tasks = new List<Task>();

                foreach (IFD_File file in this.fileDistributionFilesToDownload)
                {
                    // Blocks the loop thread until a slot is free, so at most
                    // numberOfTasksToRunInParallel downloads run at once; the slot is released in
                    // the task's finally.
                    concurrencySemaphore.Wait();

                    var t = Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            DownLoadFile(service, file);
                        }
                        /*********************************************
                        * AggregateExceptions are exceptions that occur when using .NET Parallel actions containing tasks
                        ********************************************/
                        catch (AggregateException exceptions)
                        {
                            // DownLoadFile blocks on an async result, which wraps failures in an
                            // AggregateException; each inner exception is logged separately.
                            exceptions.Flatten().InnerExceptions.ForEach(ex => CatchDownLoadFileException(file, ex));
                        }
                        catch (Exception ex)
                        {
                            // A failed file is only logged and adds nothing to the tracker, so it
                            // is missing from the result count.
                            CatchDownLoadFileException(file, ex);
                        }
                        finally
                        {
                            concurrencySemaphore.Release();
                        }
                    });

                    tasks.Add(t);
                }

                // All tasks must finish before the semaphore is disposed, because each task still
                // calls Release on it.
                Task.WaitAll(tasks.ToArray());
            }

            return filesDownloadedTracker;
        }

        private void DownLoadFile(IFileDistributionService service, IFD_File file)
        {
            // Asks the service for the full file record by server id; its FileDSMUrl is then
            // resolved into the download address.
            FD_File fileDistributionFile = service.DownloadFileToTechnician(file.ServerId);

            string url = DSMUtilities.Utilities.ConfigurationData.GetUrlForSchemeSetting(fileDistributionFile.FileDSMUrl);
            string localBaseFolder = Path.Combine(StaticUtilities.LocalUserAppDataPath, LocalDirectoryFolderName);
            // The local path is the app-data FileDistribution folder, then the repository name,
            // the relative path (null treated as empty) and the file name.
            var localPath = Path.Combine(localBaseFolder, file.RepositoryName, file.RelativePath ?? string.Empty,
                file.FileName);
            EnsurePathIsInsideFolder(localBaseFolder, localPath);

            FileToDownload fileToDownload = new FileToDownload()
            {
                Url = new Uri(url),
                SaveToPath = localPath,
                Metadata = file
            };

            // Waits synchronously because the download runs on a worker task; the lock is needed
            // because several tasks add to the shared list.
            IFileToDownload result = DownloadFileAndUpdateDatabase(file, fileToDownload).Result;
            lock (filesDownloadedTracker)
            {
                filesDownloadedTracker.Add(result);
            }
        }

        private async Task<IFileToDownload> DownloadFileAndUpdateDatabase(IFD_File file, FileToDownload fileToDownload)
        {

            // A read-only copy from an earlier download is deleted first so the new download can
            // write to that path.
            RemoveReadOnlyFileToBeDownloadedIfAlreadyExists(fileToDownload.SaveToPath);
            IFileToDownload fileDownloadResult = await fileDownloadHandler.DownloadFileAsync(fileToDownload);
            // The checksum is computed from the saved file and stored with its path, so the next
            // comparison with the server uses this copy.
            MakeFileReadOnly(fileToDownload.SaveToPath);

            string fileChecksum = FileToDownload.CalculateFileSha1Checksum(fileToDownload.SaveToPath);

            UpdateFileInDatabase(file.EntityId.Id, fileToDownload.SaveToPath, fileChecksum);

            return fileDownloadResult;
        }

        private static void EnsurePathIsInsideFolder(string baseFolder, string path)
        {
            // Adding a trailing separator stops a sibling folder such as "FileDistributionX" from
            // passing the prefix test.
            string fullBase = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                + Path.DirectorySeparatorChar;
            // GetFullPath resolves ".." segments; a repository name of "..\.." resolves outside
            // the base, fails the check, and the method throws before anything is downloaded.
            string fullPath = Path.GetFullPath(path);

            if (!fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException($"The local path '{path}' is outside the folder '{baseFolder}'.");
            }
        }

        private void RemoveReadOnlyFileToBeDownloadedIfAlreadyExists(string saveToPath)
        {
            if (System.IO.File.Exists(saveToPath) && new FileInfo(saveToPath).IsReadOnly)
            {
                // A read-only file has to be made writable before it can be deleted.
                System.IO.File.SetAttributes(saveToPath, FileAttributes.Normal);
                System.IO.File.Delete(saveToPath);
            }
        }

        private static void MakeFileReadOnly(string pathToFile)
        {
            if (System.IO.File.Exists(pathToFile))
            {
                FileInfo file = new FileInfo(pathToFile);
                file.IsReadOnly = true;
            }
        }

        private static void UpdateFileInDatabase(long entityID, string saveToPath, string fileChecksum)
        {
            Proxy.Current.Factory.CreateProxy<IFD_FileProcess>().Call(x =>
            {
                x.UpdateFilePath(entityID, saveToPath, fileChecksum);
            });
        }

        void IObserver<IFileToDownload>.OnNext(IFileToDownload value)
        {
        }

        void IObserver<IFileToDownload>.OnError(Exception error)
        {
        }

        /// <summary>
        /// Reports progress as files finished so far against the whole list, for example 3/12.
        /// </summary>
        void IObserver<IFileToDownload>.OnCompleted()
        {
            int count = filesDownloadedTracker.Count();
            int total = fileDistributionFilesToDownload.Count();
            string progressMessage = string.Format(onProgressMessage, count, total);
            OnProgress(count, total, progressMessage);
        }

        // Returns the local files that have no local path yet or whose checksum the server reports as changed,
        // ordered by file size
        private static List<IFD_File> GetFilesToDownload(IFileDistributionService service)
        {
            var allLocalFiles = Proxy.Current.Factory.CreateProxy<IFD_FileProcess>().Call(x => x.GetFilesWithOutdatedCheckSum()).ToList();
            // Only files already stored locally are sent for comparison; a missing stored checksum
            // is sent as an empty string.
            var localFilesToCompare = allLocalFiles
                .Where(x => !string.IsNullOrEmpty(x.FileLocalPath))
                .Select(x => new FD_FileToCompare()
                {
                    ChecksumToCompare = x.DownloadedFileCheckSum ?? "",
                    ServerId = x.ServerId
                })
                .ToList();

            var changedFiles = service.GetChangedFileIds(new CompressedMessage<IEnumerable<FD_FileToCompare>>(localFilesToCompare));

            // Left join against the changed ids: a file without a match gets 0, so it is kept only
            // if it has no local path yet or the server listed its id.
            var filesToDownload = from item in allLocalFiles
                                  join changed in changedFiles.DecompressData() on item.ServerId equals changed into gj
                                  from joined in gj.DefaultIfEmpty()
                                  where string.IsNullOrEmpty(item.FileLocalPath) || joined != 0
                                  orderby item.FileSize ?? 0L
                                  select item;

            return filesToDownload.ToList();
        }

        private string GetProcessResultMessage(IEnumerable<IFileToDownload> fileDownloadResults)
        {
            string message = string.Format(onCompleteMessage, fileDownloadResults.Count());

            // With no results, the message says that no files were available rather than "0 ...
            // downloaded".
            if (fileDownloadResults.Count() == 0)
            {
                message = noFilesToDownloadMessage;
            }

            return message;
        }

        private void CatchDownLoadFileException(IFD_File file, Exception ex)
        {
            // Logs the exception message and its HelpLink only; the file argument is not written
            // to the log.
            logger.Error($"File Distribution Download Error: {ex.Message} File: {ex.HelpLink}");
        }
    }
}
