/*
 * Downloads the patch files assigned to the configured user one at a time, saving each successful
 * one to the client database, and reports progress and a summary. The constructor installs a
 * progress callback on PatchTransfer that reads this instance's lists, so progress text shows the
 * counts at the moment each report arrives. Start resets the lists, fetches the file list,
 * downloads, builds the result message, completes and raises the patch-file-complete event.
 */
using DSMApplication.Service.Utilities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using System;
using System.Collections.Generic;
using System.Linq;
using DSMUtilities;
using BELDAVIK.WPF.Core.Common;
using Castle.Core.Logging;
using Microsoft.Practices.ServiceLocation;
using System.Threading.Tasks;

namespace DSMSync.Processes.File
{
    class PatchFileDownloadProcess : ProcessBase
    {
        private readonly Castle.Core.Logging.ILogger logger;

        /// <summary>
        /// Replaced by the list PatchTransfer returns on each run; the progress callback and result
        /// message read whichever list is current.
        /// </summary>
        private List<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.FileDownload> filesToDownload { get; set; }

        private List<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.FileDownload> successfulFileDownloads { get; set; }

        private List<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.FileDownload> failedFileDownloads { get; set; }

        public PatchFileDownloadProcess() : base(ServiceLifeStyle.Reuse)
        {
            successfulFileDownloads = new List<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.FileDownload>();
            failedFileDownloads = new List<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.FileDownload>();
            filesToDownload = new List<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.FileDownload>();
            logger = ServiceLocator.Current.GetInstance<Castle.Core.Logging.ILogger>();
            // The callback is assigned to a member of PatchTransfer and captures this instance, so
            // progress goes to the most recently constructed process.
            PatchTransfer.SetActiveProcessStatusMessage = HandleFileDownloadProgress();
        }

        public override string MessageKey => TranslationDictionary.GetText("SYNC_PATCHFILEPROCESS");

        public override ProcessTypes ProcessType => ProcessTypes.PatchFileDownload;

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                // InstalledVersionsConfigurationUpload is the only declared dependency.
                return new List<ProcessTypes>(1) { ProcessTypes.InstalledVersionsConfigurationUpload };
            }
        }

        public override async void Start(int count)
        {
            try
            {
                OnStarted(TranslationDictionary.GetText("SYNC_PATCHFILESTARTED"));
                // Clearing first keeps progress reports from showing the previous run's counts
                // before the new list arrives.
                successfulFileDownloads.Clear();
                failedFileDownloads.Clear();
                filesToDownload.Clear();

                filesToDownload = PatchTransfer.GetPatchFilesToDownloadByUserName(DSMUtilities.Utilities.ConfigurationData.UserName, ServiceLifeManager);
                await DownloadFilesSequentially(filesToDownload);

                //sets message for success or failure
                string completedMessage = GetProcessResultMessage();

                // The flag passed is false in every outcome; the message text carries the success
                // or failure detail.
                OnCompleted(completedMessage, false);

                BELDAVIK.Core.EventManager.Current.RaisePatchFileProcessComplete();
            }
            catch (Exception ex)
            {
                OnError(TranslationDictionary.GetText("SYNC_PATCHFILESDOWNLOADERROR"), ex, true);
            }
        }

        private async Task DownloadFilesSequentially(List<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.FileDownload> filesToDownload)
        {
            // Awaiting each file in turn keeps progress reports about one file at a time; a failed
            // download is recorded and the loop moves on.
            foreach (var file in filesToDownload)
            {
                var downloadSucceeded = await PatchTransfer.DownloadFileAsync(file);

                if (downloadSucceeded)
                {
                    successfulFileDownloads.Add(file);
                    PatchTransfer.SaveFileToClientDatabase(file);
                }
                else
                {
                    failedFileDownloads.Add(file);
                }
            }
        }

        private PatchTransfer.SetActiveProcessDelegate HandleFileDownloadProgress()
        {
            return (currentFileDownloadAmount, currentFileTotalFileSize, file) =>
            {
                string fileProcess = TranslationDictionary.GetText("SYNC_PATCHFILESDOWNLOADED");
                // The numerator counts finished successes, so while the third of five files
                // downloads after two successes the text reads "2/5", the downloaded text, and the
                // file name.
                string customMessage = $"{successfulFileDownloads.Count()}/{filesToDownload.Count()} {fileProcess} {file.FileName}";
                OnProgress(currentFileDownloadAmount, currentFileTotalFileSize, customMessage);
            };
        }

        private string GetProcessResultMessage()
        {
            string fileProcess = TranslationDictionary.GetText("SYNC_PATCHFILESDOWNLOADED");
            string failResult = TranslationDictionary.GetText("SYNC_PATCHFILESDOWNLOADERROR");

            string processResultMessage = "";
            bool filesToDownloadExist = filesToDownload.Count() > 0;

            // With no files the message is the no-patch text; with 3 of 5 succeeded it is "(3/5)"
            // followed by the downloaded text.
            processResultMessage = filesToDownloadExist ? $"({ successfulFileDownloads.Count()}/{ filesToDownload.Count()}) {fileProcess}" : $"{TranslationDictionary.GetText("SYNC_NOPATCHFILESDOWNLOADED")} ";

            // A run with nothing to download counts as successful.
            bool processResultIsSuccessful = successfulFileDownloads.Count() == filesToDownload.Count() || !filesToDownloadExist;

            if (!processResultIsSuccessful)
            {
                string failedFileNames = failResult + " " + string.Join(", ", failedFileDownloads.Select(file => file.FileName));
                // Failed names are appended after the error text, for example " (3/5) … a.zip,
                // b.zip" with a leading space.
                processResultMessage = $" {processResultMessage} {failedFileNames}";
            }
            return processResultMessage;
        }
    }
}
