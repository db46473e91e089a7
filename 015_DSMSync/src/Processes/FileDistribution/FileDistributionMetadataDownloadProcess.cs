/*
 * Keeps the local file-distribution metadata in step with the server in two passes. Start first
 * pulls changed records in batches: it reads the stored "FileDistribution" sequence number, asks
 * the service how many records follow it, and calls Get in a loop. SaveFileDistributionFiles saves
 * each batch inside a transaction and moves the stored sequence number forward. Start then matches
 * records by ServerId against the server's list of files the user may see. Local records no longer
 * on that list are deleted along with their files on disk, and listed files missing locally are
 * downloaded and saved.
 */
using VALTEMEX.Data.Core;
namespace DSMSync.Processes.FileDistribution
{
    #region reference

    using Castle.Core.Logging;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
    using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    #endregion

    internal class FileDistributionMetadataDownloadProcess : Data.DataProcessBase
    {
        #region Fields

        private readonly ILogger logger;
        /// <summary>
        /// Proxy to the update-tracking store that holds the last "FileDistribution" sequence
        /// number; Start reads it once and SaveFileDistributionFiles rewrites it after every saved
        /// batch.
        /// </summary>
        private readonly VALTEMEX.Service.Proxy.IProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDataUpdateTrackingProcess>
            _dataUpdateTrackingProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

        /// <summary>
        /// Proxy to the local file-distribution store, used to list, add or update, and delete file
        /// records.
        /// </summary>
        private readonly VALTEMEX.Service.Proxy.IProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IFD_FileProcess>
            _fdProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IFD_FileProcess>();

        #endregion

        #region Constructors

        /// <summary>
        /// The logger is used only to record deletions in DeleteFdFile.
        /// </summary>
        public FileDistributionMetadataDownloadProcess(ILogger logger) : base(DSMApplication.Service.Utilities.ServiceLifeStyle.Reuse)
        {
            this.logger = logger;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Status label made of two translated texts joined by a single space.
        /// </summary>
        public override string MessageKey => string.Concat(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_FILEDISTRIBUTION_METADATA"), " ", BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOAD"));

        public override ProcessTypes ProcessType => ProcessTypes.FileDistributionMetadataDownload;

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                // A new empty list is returned on every read, so this process declares no other
                // process types as dependencies.
                return new List<ProcessTypes>();
            }
        }
        #endregion

        public override void Start(int count)
        {
            // get last sequence number
            var lastSequenceUpdate =
                _dataUpdateTrackingProxy.Call(x => x.GetByType("FileDistribution")).FirstOrDefault();

            // Reset here so the closing message reflects only this run; batch downloads, deletions
            // and additions below set it back to true.
            UpdatedDatabase = false;

            var service = InitializeServiceClient<IFileDistributionService>();
            try
            {
                // The incoming count is replaced by the server's count of records after the stored
                // sequence number; with no tracking record the sequence starts at 0, so every
                // record is counted.
                count = service.GetAllFDFilesCount(DSMUtilities.Utilities.ConfigurationData.UserName,
                    lastSequenceUpdate?.SequenceNumber ?? 0);

                if (count > 0)
                {
                    OnStarted(
                        $"{BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOADING")} {count} {BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_FILEDISTRIBUTION_METADATA")}(s)");
                    var howMany = 0;
                    // Seeded with 1 only so the loop condition passes on the first check.
                    var recordsPerDownload = 1;
                    var sequenceNumber = lastSequenceUpdate?.SequenceNumber ?? 0;

                    // keep going until no more
                    while (recordsPerDownload > 0 && count > 0 && !DSMApplication.Service.Utilities.ServiceAccess.ConnectionLost)
                    {
                        // Get moves sequenceNumber forward by ref, and howMany is the running
                        // total for progress; with a batch size of 50 and 120 records, the batches
                        // return 50, 50 and 20, and the loop stops after the third because 20 is
                        // below 50.
                        recordsPerDownload = Get(howMany, count, ref sequenceNumber, service);
                        howMany += recordsPerDownload;
                        if (recordsPerDownload < BatchDownloadSize)
                        {
                            // A short batch means the server has nothing left, so no further
                            // request is made for an empty batch.
                            break;
                        }
                    }

                    UpdatedDatabase = true;
                }

                // Local records are read after the batch pass, so they already include anything it
                // just saved.
                var localFiles =
                    _fdProxy.Call(
                        x => x.GetAllFileDistributionFiles(null));

                var allowedFiles = service.GetAllLightFilesForUser(DSMUtilities.Utilities.ConfigurationData.UserName)
                    .DecompressData();

                // Example: local ServerIds {1,2,3} against allowed {2,3,4} give 1 to delete here
                // and 4 as an extra below.
                var toDelete = localFiles.Where(local => allowedFiles.All(allowed => allowed.ServerId != local.ServerId)).ToList();

                if (toDelete.Any())
                {
                    UpdatedDatabase = true;
                    // Each deletion removes the file on disk first and then its local record.
                    toDelete.ForEach(DeleteFdFile);
                }

                var extraFiles = allowedFiles.Where(x => localFiles.All(y => y.ServerId != x.ServerId)).ToList();

                if (extraFiles.Any())
                {
                    // Added to count so the closing message includes these; with 0 batch records
                    // and 2 missing files it reports 2.
                    count += extraFiles.Count();
                    UpdatedDatabase = true;
                    var serverIds = extraFiles.Select(x => x.ServerId).ToList();
                    // All missing files are requested in one compressed call by ServerId, and each
                    // one returned is saved without changing the tracked sequence number.
                    foreach (var downloaded in service.DownloadFilesToTechnician(new VALTEMEX.Server.DSM.Service.Contracts.DataContracts.CompressedMessage<IEnumerable<long>>(serverIds)).DecompressData())
                    {
                        SaveFileFromServer(downloaded);
                    }
                }

                // Checked last, so a lost connection is reported as an error even when some
                // batches were already saved.
                if (DSMApplication.Service.Utilities.ServiceAccess.ConnectionLost)
                {
                    OnError(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                }
                else if (UpdatedDatabase)
                {
                    OnCompleted(
                        $"{count} {BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_FILEDISTRIBUTION_METADATA")}(s) {BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOADED")}", true);
                }
                else
                {
                    OnCompleted($"{BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_NO")} {BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_FILEDISTRIBUTION_METADATA")}(s) {BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD")}",false);
                }
            }
            catch (Exception e)
            {

                OnError(
                    $"{BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ERROR")} {BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOADING")} {BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_FILEDISTRIBUTION_METADATA")}", e, true);

                // The failure is rethrown after reporting, so the caller also sees it.
                throw;
            }
        }

        /// <summary>
        /// The read-only flag is cleared because deleting a read-only file throws; the local record
        /// is deleted by ServerId whether or not the file existed on disk.
        /// </summary>
        private void DeleteFdFile(IFD_File fileToDelete)
        {
            if (File.Exists(fileToDelete.FileLocalPath))
            {
                FileInfo file = new FileInfo(fileToDelete.FileLocalPath);
                // Remove the read-only file attribute if set.
                file.IsReadOnly = false;
                // This file can now be deleted.
                file.Delete();
            }

            logger.Info($"deleting file (removed permissions) {fileToDelete.ServerId}:{fileToDelete.FileName}");
            _fdProxy.Call(x => x.DeleteFile(fileToDelete.ServerId));


        }

        private int Get(int current, int totalCount, ref int sequenceNumber, IFileDistributionService service)
        {
            // Batches are requested by technician id and start after sequenceNumber, while Start
            // counts records by user name.
            var technicianInformation = DSMUtilities.Utilities.GetUserInformation();

            var files =
                service.GetFileDistributionFilesForTechnician(technicianInformation.TechnicianId, sequenceNumber,
                    BatchDownloadSize);

            if (files.Any())
            {
                SaveFileDistributionFiles(files);
                // The next request starts after the highest sequence number in this batch.
                sequenceNumber = (int)files.Max(x => x.SequenceNumber);
                

                current += files.Count;
                OnProgress(current, totalCount,
                    $"{BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOADED")} {current}/{totalCount} {BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_FILEDISTRIBUTION_METADATA")}(s)");
            }

            // The loop in Start stops when this returns 0 or a count below the batch size.
            return files.Count;
        }

        private void SaveFileDistributionFiles(IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.FD_File> fileDistributionFiles)
        {


            // A new transaction proxy is created for each batch, so each batch commits or rolls
            // back on its own.
            var transactionProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();

            try
            {
                var maxSequenceNumber = 0;

                transactionProcess.Call(x => x.BeginTransaction());


                // Sorted by ascending sequence number, so maxSequenceNumber ends at the highest
                // value in the batch.
                foreach (var singleFileDistributionFile in fileDistributionFiles.OrderBy(z => z.SequenceNumber))
                {
                    
                    // Records flagged as deleted only advance the sequence number and are not
                    // saved.
                    if (singleFileDistributionFile.IsDeleted)
                    {
                        maxSequenceNumber = (int)singleFileDistributionFile.SequenceNumber;
                    }
                    else
                    {
                        SaveFileFromServer(singleFileDistributionFile);

                        maxSequenceNumber = (int)singleFileDistributionFile.SequenceNumber;
                    }
                }

                // The existing tracking row is reused if there is one; otherwise a new row is
                // initialised.
                var lastSequenceUpdate =
                    _dataUpdateTrackingProxy.Call(x => x.GetByTypeAndServiceTool("FileDistribution", null)).FirstOrDefault() ??
                    _dataUpdateTrackingProxy.Call(x => x.InitializeDataUpdateTracking());

                lastSequenceUpdate.DataType = "FileDistribution";
                lastSequenceUpdate.SequenceNumber = maxSequenceNumber;

                // Saved before Commit, inside the transaction begun above.
                _dataUpdateTrackingProxy.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                transactionProcess.Call(x => x.Commit());
            }
            catch
            {
                // Any failure in the batch rolls back the transaction and is rethrown, which sends
                // Start into its error branch.
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }

        private void SaveFileFromServer(VALTEMEX.Server.DSM.Service.Contracts.DataContracts.FD_File singleFileDistributionFile)
        {
            // A new entity is filled field by field from the server record and passed to
            // AddUpdateFileDistributionFile; both the batch saves and the download of missing
            // files use this method.
            var fdFile = _fdProxy.Call(x => x.InitializeFdFile());
            fdFile.AccessLevel = singleFileDistributionFile.AccessLevel;
            fdFile.AutoDownload = singleFileDistributionFile.AutoDownload;
            fdFile.CheckSum = singleFileDistributionFile.CheckSum;
            fdFile.Description = singleFileDistributionFile.Description;
            fdFile.DivName = singleFileDistributionFile.DivName;
            fdFile.FileName = singleFileDistributionFile.FileName;
            fdFile.FileType = singleFileDistributionFile.FileType;
            fdFile.IsOnlineOnly = singleFileDistributionFile.IsOnlineOnly;
            fdFile.Language = singleFileDistributionFile.Language;
            fdFile.MOName = singleFileDistributionFile.MOName;
            fdFile.ModelName = singleFileDistributionFile.ModelName;
            fdFile.ModifiedOnDate = singleFileDistributionFile.ModifiedOnDate;
            fdFile.SBUName = singleFileDistributionFile.SBUName;
            fdFile.ServerId = singleFileDistributionFile.ServerId;
            fdFile.Tags = singleFileDistributionFile.Tags;
            fdFile.Version = singleFileDistributionFile.Version;
            fdFile.ServiceType = singleFileDistributionFile.ServiceType;
            fdFile.FileSize = singleFileDistributionFile.FileSize;
            fdFile.RepositoryName = singleFileDistributionFile.RepositoryName;
            fdFile.RelativePath = singleFileDistributionFile.RelativePath;

            _fdProxy.Call(x => x.AddUpdateFileDistributionFile(fdFile));
        }

    }
}
